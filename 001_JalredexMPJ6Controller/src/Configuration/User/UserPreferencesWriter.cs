/*
 * Writes one user's preferences to a file named from the user ID, in the program data folder or a
 * given one. It also provides the path builder that the reader uses.
 */
using System.IO;

using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Configuration.User
{
	public static class UserPreferencesWriter
	{
		public static void Write(UserPreferences userPreferences)
		{
			Write(userPreferences, App.ProgramDataPath);
		}

		public static void Write(UserPreferences userPreferences, string folder)
		{
			MpjFileWriter.Write(GetPreferencesFilePath(userPreferences.UserID, folder), userPreferences);
		}

		public static string GetPreferencesFilePath(long userId)
		{
			return GetPreferencesFilePath(userId, App.ProgramDataPath);
		}

		public static string GetPreferencesFilePath(long userId, string folder)
		{
			string fileName = CreatePreferencesFileName(userId);
			return Path.Combine(folder, fileName);
		}

		/// <summary>
		/// The ID is formatted as at least eight uppercase hex digits, so 255 gives
		/// mpjvipf000000FF.upf.
		/// </summary>
		private static string CreatePreferencesFileName(long userId)
		{
			return string.Format("mpjvipf{0:X8}.upf", userId);
		}
	}
}
