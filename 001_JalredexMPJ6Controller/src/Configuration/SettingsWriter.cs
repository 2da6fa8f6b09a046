/*
 * Saves settings to the default or a given file. The modified flag is cleared only when the write
 * succeeds. Any exception is caught and reported to the user in a localized message box with an OK
 * button, and is not rethrown.
 */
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
			Write(settings, App.SettingsFileName);
		}

		public static void Write(Settings settings, string fileName)
		{
			try
			{
				MpjFileWriter.Write(fileName, settings);

				settings.ClearIsModified();
			}
			catch (Exception)
			{
				ShowWriteError();
			}
		}

		private static void ShowWriteError()
		{
			MPJ6MessageBox.Show(Globalization.GetString("MsgErrSettingsWrite"),
				"", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
		}
	}
}
