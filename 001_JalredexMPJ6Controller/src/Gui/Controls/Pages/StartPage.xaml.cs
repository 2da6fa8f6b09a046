/*
 * Start page offering the operating modes: language learning is always shown, simultaneous
 * interpretation only when the device reports a mode other than STM_NONE or demo mode is on, and
 * conferencing stays hidden. The shown mode buttons soft-reset the device, build the target page
 * with the same device and logged-in user, and switch to it with this page passed along.
 */
using System.Windows;

using NortaTra;

using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Hardware.MainUnit;

namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
	using Gui.Pages.Switchers;

	/// <summary>
	/// Interaction logic for StartPage.xaml
	/// </summary>
	public partial class StartPage
	{
		private readonly DeviceSingleton _device;

		private readonly UserAccount _loggedUser;

		private readonly UserAccountDatabaseManager _userAccountDatabaseManager;

		public PageIdentifier PageId => PageIdentifier.StartPage;

		public StartPage(DeviceSingleton device, UserAccountDatabaseManager userAccountDatabaseManager)
		{
			this._device = device;
			this._userAccountDatabaseManager = userAccountDatabaseManager;
			// The logged user is read once here; later changes in the database manager are not
			// reflected in this page.
			this._loggedUser = this._userAccountDatabaseManager.LoggedUser;
			this.Name = PageIdentifier.StartPage.ToString();

			this.InitializeComponent();

			this.Button_LanguageLearning.Visibility = Visibility.Visible;
			// Hidden, not Collapsed, keeps the button's layout space so the other buttons do not
			// shift.
			this.Button_SimultaneousInterpretation.Visibility = this._device.SimultanousInterpretationMode != ENUM_SIM_INTERPRETATION_MODE.STM_NONE ||
			                                                    MainWindow.DemoMode
				? Visibility.Visible
				: Visibility.Hidden;
			this.Button_ConferencingSystem.Visibility = Visibility.Hidden;
		}

		private void Button_LanguageLearning_Click(object sender, RoutedEventArgs e)
		{
			// The device is reset before the new page and its view model are created from it.
			this._device.SoftReset();

			var mainPageViewModel = new MainPageViewModel(this._device, this._loggedUser);
			PageSwitcher.Switch(new MainPage(this._device, mainPageViewModel, this._loggedUser), this);
		}

		private void Button_SimultaneousInterpretation_Click(object sender, RoutedEventArgs e)
		{
			this._device.SoftReset();

			PageSwitcher.Switch(new InterpretationModePage(this._device, this._loggedUser), this);
		}

		private void Button_ConferencingSystem_Click(object sender, RoutedEventArgs e)
		{
		}

		private void Button_Back_Click(object sender, RoutedEventArgs e)
		{
			PageSwitcher.SwitchBack();
		}
	}
}
