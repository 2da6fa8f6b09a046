/*
 * Loads application settings from the default or a given file, and creates and saves a fresh
 * default file when none exists. After loading, it adds default audio inputs if the list is empty
 * and runs the audio-input property-change setup. It then clears the modified flag last, so
 * settings that were just read start out unmodified.
 */
using System.IO;

using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Configuration
{
	public class SettingsReader
	{
		public static Settings Read()
		{
			return Read(App.SettingsFileName);
		}

		public static Settings Read(string fileName)
		{
			Settings settings;
            if (!File.Exists(fileName))
            {
                settings = new Settings();
                SettingsWriter.Write(settings, fileName);
            }
            else
            {
                settings = (Settings)MpjFileReader.Read(fileName, typeof(Settings));
            }

            if (settings.AudioInputs.Count == 0)
            {
                Settings.InitializeDefaultAudioInputs(settings);
            }
            Settings.InitAudioInputSettingsPropertyChanged(settings);
            settings.ClearIsModified();

            return settings;
		}
	}
}
