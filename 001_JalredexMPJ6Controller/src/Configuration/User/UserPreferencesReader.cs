/*
 * Deserializes one user's preferences from the per-user path built by UserPreferencesWriter, in
 * the program data folder or a given one, so reads match the writer's file naming.
 */
using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.WPF;

namespace Jalredex.MPJ6Controller.Configuration.User
{
	public static class UserPreferencesReader
	{
		public static UserPreferences Read(long userId)
		{
			return (UserPreferences)MpjFileReader.Read(UserPreferencesWriter.GetPreferencesFilePath(userId), typeof(UserPreferences));
		}

		public static UserPreferences Read(long userId, string folder)
		{
			return (UserPreferences)MpjFileReader.Read(UserPreferencesWriter.GetPreferencesFilePath(userId, folder), typeof(UserPreferences));
		}
	}
}
