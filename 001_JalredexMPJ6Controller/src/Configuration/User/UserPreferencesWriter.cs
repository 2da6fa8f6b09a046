using System.IO;

using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Configuration.User
{
	public static class UserPreferencesWriter
	{
		public static void Write(UserPreferences userPreferences)
		{
			MpjFileWriter.Write(GetPreferencesFilePath(userPreferences.UserID), userPreferences);
		}

		public static string GetPreferencesFilePath(long userId)
		{
			string fileName = CreatePreferencesFileName(userId);
			return Path.Combine(App.ProgramDataPath, fileName);
		}

		private static string CreatePreferencesFileName(long userId)
		{
			return string.Format("mpjvipf{0,8:X}.upf", userId);
		}
	}
}
