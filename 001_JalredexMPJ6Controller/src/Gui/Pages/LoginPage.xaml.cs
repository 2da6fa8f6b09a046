/*
 * Signs a user in against the user-account database and sends them to a start page chosen by their
 * role. The constructor loads the database and binds a view model of languages, then `Init` clears
 * the messages, shows the Caps Lock state, focuses the user name box and checks for updates.
 * `Login` checks the credentials, puts the user name in the window title, applies the user's
 * language and switches pages through `PageSwitcher`, which pushes this page onto its history.
 * Changing the language saves it to settings and swaps in a new `LoginPage` without adding a
 * history entry.
 */
using System;
using System.Diagnostics;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.Controls.Pages;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Internet.Updates;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.Gui.Themes;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Get = Jalredex.MPJ6Controller.Localization.Globalization;
using Jalredex.MPJ6Controller.Gui.Controls.Panels;
using System.Net;

namespace Jalredex.MPJ6Controller.Gui.Pages
{
    /// <summary>
    /// Interaction logic for LoginPage.xaml
    /// </summary>
    public partial class LoginPage : Page
    {
        /// <summary>
        /// Passed on to the start pages and to the info panel; this page does not use it itself.
        /// </summary>
        private readonly DeviceSingleton _device;
        private readonly Settings _settings;
        /// <summary>
        /// The same instance goes to the next start page, so the user it signed in is still
        /// available there.
        /// </summary>
        private readonly UserAccountDatabaseManager _userAccountDatabaseManager;
        private readonly LoginPageViewModel _viewModel;

        public LoginPage(DeviceSingleton device, Settings settings, String defaultLanguage)
        {
            _device = device;
            _settings = settings;
            _userAccountDatabaseManager = new UserAccountDatabaseManager();
            // Loaded here, before any `VerifyUser` call in `Login` reads it.
            _userAccountDatabaseManager.LoadDatabase();
            _viewModel = new LoginPageViewModel();
            _viewModel.Languages = Globalization.GetLanguages();
            _viewModel.SelectedLanguage = defaultLanguage;
            // `DataContext` is set before `InitializeComponent`, so bindings created while the
            // XAML loads already see the view model.
            this.DataContext = _viewModel;

            InitializeComponent();
            

            // `Init` uses named controls, which are null until `InitializeComponent` has run.
            Init();
        }

        private void Init()
        {
            // The three message boxes start empty, so only the checks that follow can fill them.
            textBox_Info.Text = "";
            textBox_CapsLock.Text = "";
            textBox_UpdateInfo.Text = "";

            CheckCapsLock();

            TextBox_User.Focus();

            HideUnusedElements();
            CheckIfUpdateAvailable();
            
        }

        private void CheckIfUpdateAvailable()
        {
            // In demo mode there is no network check, and the update message stays empty.
            if (MainWindow.DemoMode)
            {
                return;
            }

            UpdateChecker updateChecker = new UpdateChecker();
            try
            {
                updateChecker.CheckUpdateAvailable();
            }
            catch (WebException)
            {
                MPJ6MessageBox.Show(Get.GetString("CantConnectToServer"), Get.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                return;
            }
            
            if (updateChecker.IsApplicationUpToDate && updateChecker.IsFirmwareUpToDate)
            {
                
            }
            else
            {
                // The hint appears only when the checker reports an application or firmware
                // update. A version that is not up to date but has no update flagged shows
                // nothing.
                if (updateChecker.IsApplicationUpdateAvailable || updateChecker.IsFirmwareUpdateAvailable)
                {
                    textBox_UpdateInfo.Text = Get.GetString("AvailableUpdateLoginAsAdminToUpdate");
                }
            }
        }

        private void HideUnusedElements()
        {
            // `Hidden` keeps the selector's layout space, while `Collapsed` removes the test
            // controls from the layout entirely.
            StackPanel_LanguageSelection.Visibility = Visibility.Hidden;
            Button_Test1.Visibility = Visibility.Collapsed;
            Button_Test2.Visibility = Visibility.Collapsed;
            Button_Test3.Visibility = Visibility.Collapsed;
            ProgressBar_Test1.Visibility = Visibility.Collapsed;
        }

        private void LoginButton_Click(object sender, RoutedEventArgs e)
        {
            Login();
        }

        [Conditional("DEBUG")]
        private void SetLoginAndPassword(string login, string password)
        {
            TextBox_User.Text = "user";
            TextBox_User.SelectAll();
            passwordBox_Password.Password = "user";
        }

        private void Grid_KeyDown(object sender, KeyEventArgs e)
        {
            // The Caps Lock hint is worked out again on each Caps Lock press, so it follows the
            // toggle while the page is open.
            if (e.Key == Key.CapsLock)
            {
                CheckCapsLock();
            }

            if (e.Key == Key.Enter)
            {
                // Enter in the user box moves to the password, and Enter in the password box signs
                // in. Tab from the user box also selects the password, so typing replaces any old
                // text.
                if (TextBox_User.IsFocused)
                {
                    passwordBox_Password.Focus();
                    passwordBox_Password.SelectAll();
                }
                else if (passwordBox_Password.IsFocused)
                {
                    Login();
                }
            }
            else if (e.Key == Key.Tab)
            {
                if (TextBox_User.IsFocused)
                {
                    passwordBox_Password.Focus();
                    passwordBox_Password.SelectAll();
                }
            }
        }

        private void CheckCapsLock()
        {
            // `IsKeyToggled` reads the toggle state, not whether the key is held down.
            if (Keyboard.IsKeyToggled(Key.CapsLock))
            {
                textBox_CapsLock.Text = Get.GetString("CapsLockOn");
            }
            else
            {
                textBox_CapsLock.Text = string.Empty;
            }
        }

        private void Page_GotFocus(object sender, RoutedEventArgs e)
        {
            // `Parent` is null or another type when the page is not hosted directly in
            // `MainWindow`, and then nothing changes.
            MainWindow mainWindow = this.Parent as MainWindow;

            if (mainWindow != null)
            {
                //Culture from the settings must be set before setting TitleName, because culture information is stored in title name
                Globalization.SetCulture(Globalization.ReadCultureFromSettings());
                // The empty title means no user is signed in.
                mainWindow.SetWindowTitle("");
            }
        }

        private void Login()
        {
            // Any earlier error is cleared before the new attempt.
            textBox_Info.Text = string.Empty;

            if (_userAccountDatabaseManager.VerifyUser(TextBox_User.Text, passwordBox_Password.Password))
            {
                MainWindow mainWindow = this.Parent as MainWindow;
                if (mainWindow != null)
                {
                    // `LoggedUser` is read only after `VerifyUser` has returned true.
                    String loggedUserName = _userAccountDatabaseManager.LoggedUser.UserName;
                    mainWindow.SetWindowTitle("[" + Get.GetString("Logged") + ": " + loggedUserName + "]");
                }

                // This instance is pushed onto the page history, so going back later shows empty
                // credential fields.
                TextBox_User.Clear();
                passwordBox_Password.Clear();

                UserAccount user = _userAccountDatabaseManager.LoggedUser;
                // The user's preferences are loaded or created, and their language becomes the
                // culture before the start page is built.
                UserAccountDatabaseManager.LoadUserPreferencesOrCreateDefaultIfNotFound(user);
                Globalization.SetCulture(user.Preferences.Language);

                // Manufacturer, service and administrator users all reach the admin start page;
                // any other user gets the default start page.
                if (user.IsManufacturer)
                {
                    SwitchToAdminStartPage();
                }
                else if (user.IsService)
                {
                    SwitchToAdminStartPage();
                }
                else if (user.IsAdministrator)
                {
                    SwitchToAdminStartPage();
                }
                else
                {
                    SwitchToDefaultStartPage();
                }
            }
            else
            {
                // After a failed attempt both fields are emptied and focus returns to the user
                // name.
                string msgErrInvalidUserNameOrPassword = Get.GetString("MsgErrInvalidUserNameOrPassword");
                textBox_Info.Text = msgErrInvalidUserNameOrPassword;
                passwordBox_Password.Password = String.Empty;
                TextBox_User.Text = String.Empty;
                TextBox_User.Focus();
            }
        }

        private void SwitchToDefaultStartPage()
        {
            // The default start page gets no `Settings` object, unlike the admin one.
            var page = new StartPage(_device, _userAccountDatabaseManager);
            PageSwitcher.Switch(page, this);
        }
        private void SwitchToAdminStartPage()
        {
            var page = new AdminStartPage(_device, _settings, _userAccountDatabaseManager);
            PageSwitcher.Switch(page, this);
        }

        private void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes raised while the XAML is still loading are ignored.
            if (IsInitialized)
            {
                string selectedLanguage = _viewModel.SelectedLanguage;

                if (selectedLanguage != null)
                {
                    Globalization.SetCulture(selectedLanguage);
                    // The saved culture is what `Page_GotFocus` reads back later.
                    Globalization.WriteCultureToSettings(selectedLanguage);
                    var page = new LoginPage(_device, _settings, selectedLanguage);
                    // A null previous page means the old login page is replaced, not stacked, so
                    // going back never returns to it.
                    PageSwitcher.Switch(page, null);
                }
            }
        }

        private void InfoButton_Click(object sender, RoutedEventArgs e)
        {
            // The info panel is built on the first click and reused after that.
            if (ApplicationInfoPopupBorder.Child == null)
            {
                ApplicationInfoPopupBorder.Child = new ApplicationInfoPanel(_device);
            }
            ApplicationInfoPopup.IsOpen = true;
            
        }

        private void TestButton1_Click(object sender, RoutedEventArgs e)
        {
            TestLoadingXmlFiles();
        }

        private void TestButton2_Click(object sender, RoutedEventArgs e)
        {
            AppTheme.ChangeTheme(Theme.Jalredex_Default);
        }

        private void TestButton3_Click(object sender, RoutedEventArgs e)
        {
            AppTheme.ChangeTheme(Theme.OEM_Tordeza_Default);
        }

        private static void TestClassGroupImportExportWindow()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = MainWindow.classGroupImportOpenFileDialog;
            // `FilterIndex` is 1-based, so this selects the dialog's fourth filter.
            openFileDialog.FilterIndex = 4;
            if (openFileDialog.ShowDialog() == true)
            {
                ClassGroupImportExportWindow classGroupImportExportWindow = new ClassGroupImportExportWindow(openFileDialog.FileName.ToLower());
                classGroupImportExportWindow.ShowDialog();
            }
        }

        private void TestLoadingXmlFiles()
        {
        }
    }
}
