/*
 * Names the pages known to the page switcher, including the login, start, main, settings, admin
 * and service screens.
 */
namespace Jalredex.MPJ6Controller.Gui.Pages.Switchers
{
	public enum PageIdentifier
	{
		LoginPage,
		StartPage,
		AdminStartPage,
		ServiceStartPage,
		MainPage,
		InterpretationModePage,
		SettingsPage,
		AdminSettingsPage,
		AccountsEditPage,
		ClassGroupEditSelectPage,
		TerminalsVolumeControlPage
	}
}
