using System;

using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Configuration
{
	public class SettingsWriter
	{
		public static void Write(Settings settings)
		{
			try
			{
				MpjFileWriter.Write(App.SettingsFileName, settings);

				settings.ClearIsModified();
			}
			catch (Exception)
			{
				MPJ6MessageBox.Show(Globalization.GetString("MsgErrUserAccountsDatabaseWrite"),
					"", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
			}
		}
	}
}
