/*
 * Fills a user's preferences with defaults: a new external-application list, the default recording
 * folder, the system language, and a default background with a white solid color and no image
 * path. The four steps are independent, and each one overwrites its matching property.
 */
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.MPJ6Application;

namespace Jalredex.MPJ6Controller.Configuration.User
{
	class UserPreferencesInitializer
	{
		public static void InitializeDefault(UserPreferences userPreferences)
		{
			InitializeDefaultExternalApplications(userPreferences);
			InitializeRecordingFolder(userPreferences);
			InitializeLanguage(userPreferences);
			InitializeBackgroungImage(userPreferences);
		}

		/// <summary>
		/// Builds a new list of eight entries and replaces any existing list instead of merging.
		/// The first five are preset launch targets: programs, a manual document given by a
		/// relative path, and a web page. The last three have an empty name and an empty path.
		/// </summary>
		private static void InitializeDefaultExternalApplications(UserPreferences userPreferences)
		{
			var externalApplications = new ExternalApplicationCollection();
			externalApplications.Add(new ExternalApplication(Globalization.GetString("AppName_StudioWymowy"), @"C:\Program Files (x86)\NPStudio\NPS.exe"));
			externalApplications.Add(new ExternalApplication(Globalization.GetString("AppName_Notepad"), @"C:\Windows\System32\Notepad.exe"));
			externalApplications.Add(new ExternalApplication(@"Paint", @"C:\Windows\System32\MSPaint.exe"));
			externalApplications.Add(new ExternalApplication(Globalization.GetString("Page_MainPage_Btn_ShowUserManual"), @"pl\MPJ6 Software User Manual.pdf"));
			externalApplications.Add(new ExternalApplication(Globalization.GetString("WebPage"), @"http://www.lab-vendor.example"));
			externalApplications.Add(new ExternalApplication("", ""));
			externalApplications.Add(new ExternalApplication("", ""));
			externalApplications.Add(new ExternalApplication("", ""));
			userPreferences.ExternalApplications = externalApplications;
		}

		/// <summary>
		/// Only the path is stored here; this method does not create the folder on disk.
		/// </summary>
		private static void InitializeRecordingFolder(UserPreferences userPreferences)
		{
			userPreferences.RecordingFolder = Folders.DefaultRecordingFolder;
		}

		private static void InitializeLanguage(UserPreferences userPreferences)
		{
			userPreferences.Language = Globalization.GetSystemLanguage();
		}
		
		private static void InitializeBackgroungImage(UserPreferences userPreferences)
		{
			userPreferences.BackgroundType = BackgroundType.Default;
			userPreferences.BackgroundSolidColor = 0xFFFFFFFF; // white
			userPreferences.BackgroundImagePath = null;
		}
	}
}
