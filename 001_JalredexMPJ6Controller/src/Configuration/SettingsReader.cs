using System.IO;

using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Configuration
{
	public class SettingsReader
	{
		public static Settings Read()
		{
			Settings settings;
            if (!File.Exists(App.SettingsFileName))
            {
                settings = new Settings();
                SettingsWriter.Write(settings);
            }
            else
            {
                settings = (Settings)MpjFileReader.Read(App.SettingsFileName, typeof(Settings));
            }

            if (settings.AudioInputs.Count == 0)
            {
                Settings.InitializeDefaultAudioInputs(settings);
            }
            Settings.InitAudioInputSettingsPropertyChanged(settings);

            return settings;
		}
	}
}
