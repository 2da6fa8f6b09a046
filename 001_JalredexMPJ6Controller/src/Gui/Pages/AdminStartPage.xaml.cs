/*
 * Start page for an admin: it shows the logged-in user's type name and navigates through
 * PageSwitcher to back, settings or account editing. The constructor stores the device, settings
 * and account manager, and the click handlers hand them to the pages they create. Each click
 * builds a new page.
 */
using System.Windows;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Hardware.MainUnit;

namespace Jalredex.MPJ6Controller.Gui.Pages
{
    /// <summary>
    /// Interaction logic for AdminStartPage.xaml
    /// </summary>
    public partial class AdminStartPage : Page
    {
        public PageIdentifier PageId
        {
            get { return PageIdentifier.AdminStartPage; }
        }

        readonly DeviceSingleton _device;
        readonly Settings _settings;
        readonly UserAccountDatabaseManager _userAccountDatabaseManager;

        public AdminStartPage(DeviceSingleton device, Settings settings, UserAccountDatabaseManager userAccountDatabaseManager)
        {
            _device = device;
            _settings = settings;
            _userAccountDatabaseManager = userAccountDatabaseManager;

            // InitializeComponent must run first, because the named controls used below are
            // created from the markup.
            InitializeComponent();

            // A logged-in user is needed at construction, since a null LoggedUser would throw
            // here.
            TextBlock_UserTypeName.Text = userAccountDatabaseManager.LoggedUser.TypeName;

            // Both buttons are made visible in code, whatever visibility the markup gives them.
            Button_Settings.Visibility = Visibility.Visible;
            Button_UserAccounts.Visibility = Visibility.Visible;
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher.SwitchBack();
        }

        private void Button_Settings_Click(object sender, RoutedEventArgs e)
        {
            // The user is read at click time, so the settings page gets whoever is logged in at
            // that moment.
            UserAccount loggedUser = _userAccountDatabaseManager.LoggedUser;

            var page  = new AdminSettingsPage(_device, _settings, loggedUser);
            PageSwitcher.Switch(page, this);
        }

        private void Button_UserAccounts_Click(object sender, RoutedEventArgs e)
        {
            var page = new Gui.Controls.Pages.AccountsEditPage(_userAccountDatabaseManager);
            PageSwitcher.Switch(page, this);
        }
    }
}
