/*
 * Hosts the admin settings screen. It binds a view model and builds four panels in code: Wi-Fi,
 * service, manufacturer and application info. Panel events are routed to device writes and
 * settings persistence. The constructor sets the DataContext before the XAML loads, then queries
 * connected terminals once so the service panel starts filled. The update check runs firmware
 * before the application: firmware is downloaded and flashed over USB, then the application
 * installer is downloaded, decrypted, launched, and the process exits. Leaving the page saves page
 * settings and rewrites the device settings only when they changed.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using NortaTra;

using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.Controls.Panels;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Internet.Updates;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.Properties;

namespace Jalredex.MPJ6Controller.Gui.Pages
{
    /// <summary>
    /// Interaction logic for AdminSettingsPage.xaml
    /// </summary>
    public partial class AdminSettingsPage : Page
    {
        private readonly string _wifiPassword = string.Empty;

        /// <summary>
        /// Set once in the constructor. _configuration is read from the device at construction, and
        /// that same value is handed to the panels and later sent back by both write handlers.
        /// </summary>
        readonly DeviceSingleton _device = null;
        readonly Configuration.Settings _settings = null;
        readonly DeviceConfigurationExtenstion _configuration = null;
        readonly UserAccount _loggedUser = null;
        readonly AdminSettingsPageViewModel _viewModel = null;

        public AdminSettingsPage(DeviceSingleton device, Configuration.Settings settings, UserAccount loggedUser)
        {
            _device = device;
            _settings = settings;
            _loggedUser = loggedUser;
            _configuration = _device.Configuration;
            _viewModel = new AdminSettingsPageViewModel(device, settings, loggedUser);
            // Assigned before InitializeComponent so that bindings created while the XAML loads
            // resolve against the view model straight away.
            this.DataContext = _viewModel;

            InitializeComponent();
            TextBlock_UserTypeName.Text = loggedUser.TypeName;

            // Each panel is built in code and subscribed to before being placed in its Border.
            // Handlers are therefore attached before the panel can raise events.
            var wifiPanel = new WiFiSettingsPanel(settings, _configuration);
            wifiPanel.WiFiEnabledChecked += WifiSettingsPanel_WiFiEnabledChecked;
            wifiPanel.WriteWiFiSettingseButtonClicked += WifiSettingsPanel_WriteWiFiSettingseButtonClicked;
            wifiPanel.WriteNetworkSettingsClicked += WifiSettingsPanel_WriteNetworkSettingsClicked;
            WiFiSettingsBorder.Child = wifiPanel;

            var servicePanel = new ServiceSettingsPanel(_configuration);
            servicePanel.WriteButtonClicked += ServiceSettingsPanel_WriteButtonClicked;
            servicePanel.DetectTerminalsButtonClicked += ServiceSettingsPanel_DetectTerminalsButtonClicked;
            servicePanel.SetTerminalAddressButtonClicked += ServiceSettingsPanel_SetTerminalAddressButtonClicked;
            ServiceSettingsBorder.Child = servicePanel;

            var manufactorPanel = new ManufacturerSettingsPanel(_configuration);
            manufactorPanel.WriteButtonClicked += ManufacturerSettingsPanel_WriteButtonClicked;
            ManufacturerSettingsBorder.Child = manufactorPanel;

            var appInfoPanel = new ApplicationInfoPanel(_device);
            ApplicationInfoBorder.Child = appInfoPanel;

            // Talks to the device during construction, so opening the page already performs one
            // terminal read.
            DetectConnectedTerminals(servicePanel);

            // Only the Volume button is collapsed; its click handler does nothing.
            HideUnusedButtons();
        }

        private void HideUnusedButtons()
        {
            this.btn_Volume.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fires on both show and hide, so this runs each time the page's visibility flips.
        /// </summary>
        private void Page_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FirmwareFileExists();
        }

        /// <summary>
        /// Fires when the user clicks on the back button
        /// </summary>
        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            // Page-level settings are always saved. The device Settings object is written only
            // when IsModified is set, so an unchanged page does no file write before navigating
            // back.
            SettingsPage.Default.Save();

            if (_settings.IsModified)
                SettingsWriter.Write(_settings);

            PageSwitcher.SwitchBack();
        }

        private void Button_Volume_Click(object sender, RoutedEventArgs e)
        {
        }

        private void ComboBox_Language_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection can change while the XAML is still loading and bindings push the initial
            // language. The IsInitialized guard keeps that from changing culture or rewriting the
            // user's preferences.
            if (this.IsInitialized)
            {
                var selectedLanguage = _viewModel.SelectedLanguage;
                if (selectedLanguage != null)
                {
                    // Culture is switched first, then the choice is stored in the logged user's
                    // preferences so it persists for that user.
                    Globalization.SetCulture(selectedLanguage);
                    var preferences = _loggedUser.Preferences;
                    preferences.Language = selectedLanguage;
                    UserPreferencesWriter.Write(preferences);
                }
            }
        }

        private void Slider_AudioInputVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Sliders are expected to sit in a template whose DataContext is an AudioInput. Any
            // other sender or context is ignored.
            if (sender is Slider slider)
            {
                if (slider.DataContext is AudioInput audioInput)
                {
                    // The slider value is truncated, not rounded, by the int cast; 37.8 becomes
                    // 37.
                    _device.SetAudioInputVolume(audioInput.Code, (int)e.NewValue);
                }
            }
        }

        private void FirmwareFileExists()
        {
        }

        private void Button_CheckForUpdates_Click(object sender, RoutedEventArgs e)
        {
            // Demo mode answers "no update" without contacting the server.
            if (Windows.MainWindow.DemoMode)
            {
                MPJ6MessageBox.Show(Globalization.GetString("NoUpdateAvailable"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                return;
            }
            
            // Check for updates
            var updateChecker = new UpdateChecker();
            // The outer catch turns a WebException from any step, including the downloads, into a
            // "can't connect" message.
            try
            {
                updateChecker.CheckUpdateAvailable();
                // Both parts current: report and stop before any download.
                if (updateChecker.IsApplicationUpToDate && updateChecker.IsFirmwareUpToDate)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgApplicationAndFirmwareUpToDate"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                    return;
                }

                // Neither part has an update on offer: report and stop.
                if (!updateChecker.IsApplicationUpdateAvailable && !updateChecker.IsFirmwareUpdateAvailable)
                {

                    MPJ6MessageBox.Show(Globalization.GetString("NoUpdateAvailable"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                    return;
                }

                // Firmware is handled first. If the download returns false, nothing is shown and
                // the flow continues to the application check.
                if (!updateChecker.IsFirmwareUpToDate && updateChecker.IsFirmwareUpdateAvailable)
                {
                    // Download firmware
                    var firmwareDownloader = new FirmwareDownloader();
                    try
                    {
                        var firmwareUpdateFileName = updateChecker.FirmwareUpdateFileName;
                        var firmwareChekcSum = updateChecker.UpdateInfo.Firmware.SHA256;
                        // The expected SHA256 from the update info is passed so the downloader can
                        // verify the file.
                        if (firmwareDownloader.DownloadFirmware(firmwareUpdateFileName, firmwareChekcSum))
                        {
                            var version = updateChecker.UpdateInfo.Firmware.Version;
                            var downloadedFirmwareUpdateFilePath = firmwareDownloader.DownloadedFirmwareUpdateFilePath;
                            UpdateFirmware(version, downloadedFirmwareUpdateFilePath);
                        }
                    }
                    catch (InvalidDataException )
                    {
                        MPJ6MessageBox.Show(Globalization.GetString("MsgErrDownloadedFileSHA256Difference"), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                        return;
                    }
                }

                // Reached after the firmware step. An up-to-date application is reported even when
                // firmware was just offered or flashed.
                if (updateChecker.IsApplicationUpToDate)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("ApplicationIsUpToDate"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                }
                else  if (updateChecker.IsApplicationUpdateAvailable)
                {
                    // Download application
                    var applicationDownloader = new ApplicationDownloader();
                    try
                    {
                        var applicationUpdateFileName = updateChecker.ApplicationUpdateFileName;
                        var applicationChekcSum = updateChecker.UpdateInfo.Application.SHA256;
                        if (applicationDownloader.DownloadApplication(applicationUpdateFileName, applicationChekcSum))
                        {
                            var version = updateChecker.UpdateInfo.Application.Version;
                            var downloadedApplicationUpdateFilePath = applicationDownloader.DownloadedApplicationUpdateFilePath;
                            UpdateApplication(version, downloadedApplicationUpdateFilePath);
                        }
                    }
                    catch (InvalidChecksumException)
                    {
                        MPJ6MessageBox.Show(Globalization.GetString("MsgErrDownloadedFileSHA256Difference"), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                        return;
                    }
                }
                else
                {
                    // Application neither current nor offered an update.
                    MPJ6MessageBox.Show(Globalization.GetString("NoUpdateAvailable"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                }
            }
            catch (System.Net.WebException)
            {
                MPJ6MessageBox.Show(Globalization.GetString("CantConnectToServer"), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                return;
            }
        }

        /// <summary>
        /// Builds a multi-line prompt from localized strings and the new version, then asks Yes/No.
        /// Flashing only proceeds on Yes with an active USB connection; otherwise the method
        /// returns without any message.
        /// </summary>
        private void UpdateFirmware(string newVersion, string fileName)
        {
            var infoString = new StringBuilder();
            infoString.AppendLine();
            infoString.AppendLine(Globalization.GetString("Page_SettingsPage_Lab_MainUnit"));
            infoString.AppendLine();
            infoString.AppendLine(Globalization.GetString("AvailableUpdate") + ":\t" + Globalization.GetString("Version") + "  " + newVersion);
            infoString.AppendLine();
            infoString.AppendLine(Globalization.GetString("UpdateFirmware"));

            var res = MPJ6MessageBox.Show(infoString.ToString(), Globalization.GetString("Information"), MPJ6MessageBoxButtons.YesNo, MPJ6MessageBoxIcon.None);
            if (res == MessageBoxResult.Yes)
            {
                if (_device.IsUsbConnectionActive)
                {
                    var updateWindow = new MPJ6FirmwareUpdateWindow(fileName);
                    // Modal, so the lines below run only after the update window closes.
                    updateWindow.ShowDialog();
                    FirmwareFileExists();
                    // The configuration is re-read after flashing, since the unit's stored values
                    // may differ once the new firmware is running.
                    _device.ReadConfiguration();
                    this.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// Asks Yes/No with the version shown. On Yes, the downloaded file must exist and be
        /// non-empty before it is touched.
        /// </summary>
        private void UpdateApplication(string version, string fileName)
        {
            var infoString = new StringBuilder();
            infoString.AppendLine();
            infoString.AppendLine(Globalization.GetString("Page_SettingsPage_Lab_Application"));
            infoString.AppendLine();
            infoString.AppendLine(Globalization.GetString("AvailableUpdate") + ":\t" + Globalization.GetString("Version") + "  " + version);
            infoString.AppendLine();
            infoString.AppendLine(Globalization.GetString("DoYouWantToInstallUpdate"));
            
            var res = MPJ6MessageBox.Show(infoString.ToString(), Globalization.GetString("Information"), MPJ6MessageBoxButtons.YesNo, MPJ6MessageBoxIcon.None);
            if (res == MessageBoxResult.Yes)
            {
                var file = new FileInfo(fileName);
                if (!file.Exists || file.Length == 0)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrDownloadingApplicationUpdateNoFile"), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                    return;
                }

                try
                {
                    // The file is decrypted in place and then opened through the shell under the
                    // same path. Any exception from either step shows the installer error, and the
                    // process keeps running.
                    MPJ6UtilitiesLibrary.EncryptedFile.DecryptFileAndReplace(fileName);
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(fileName) { UseShellExecute = true });
                    // The app exits with code 0 only after the installer started, letting the
                    // installer replace it.
                    System.Environment.Exit(0);
                }
                catch (Exception)
                {
                    MPJ6MessageBox.Show(Globalization.GetString("MsgErrStartingInstaller"), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
                }
            }
        }

        private void TextBlock_WiFiPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Toggling Wi-Fi only persists the settings; nothing is sent to the device.
        /// </summary>
        private void WifiSettingsPanel_WiFiEnabledChecked(Configuration.Settings settings)
        {
            SettingsWriter.Write(settings);
        }

        private void WifiSettingsPanel_WriteWiFiSettingseButtonClicked(Configuration.Settings settings, string wifiSSID, string password)
        {
            // Settings are saved before the device write. They remain saved even if the device
            // then throws NotSupportedException.
            SettingsWriter.Write(settings);

            try
            {
                // On success the user is told a reset is required for the new SSID and password to
                // take effect.
                _device.WriteWiFiSettings(wifiSSID, password);
                
                MPJ6MessageBox.Show(Globalization.GetString("MsgResetRequired"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
            }
            catch (NotSupportedException ex) 
            { 
                // The full exception text, including the stack trace, is shown to the user.
                MPJ6MessageBox.Show(ex.ToString(), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
            }
        }

        private void WifiSettingsPanel_WriteNetworkSettingsClicked(Configuration.Settings settings)
        {
            SettingsWriter.Write(settings);

            try
            {
                // Sends local IP, gateway and netmask taken from the already-saved settings. The
                // same save-first and reset-message pattern as the Wi-Fi write applies.
                _device.WriteNetworkSettings(settings.NetworkLocalIP, settings.NetworkGateway, settings.NetworkNetmask);
                
                MPJ6MessageBox.Show(Globalization.GetString("MsgResetRequired"), Globalization.GetString("Information"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
            }
            catch (NotSupportedException ex)
            {
                MPJ6MessageBox.Show(ex.ToString(), Globalization.GetString("Error"), MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
            }
        }

        private void ServiceSettingsPanel_WriteButtonClicked(object sender)
        {
            // Writes the whole shared configuration, not just service fields. The manufacturer
            // panel's write does the same.
            _device.WriteConfiguration(_configuration);
        }

        private void ServiceSettingsPanel_DetectTerminalsButtonClicked(object sender)
        {
            // Only a ServiceSettingsPanel sender triggers detection; other senders are ignored.
            if (sender is ServiceSettingsPanel servicePanel)
            {
                DetectConnectedTerminals(servicePanel);
            }
        }

        private void DetectConnectedTerminals(ServiceSettingsPanel servicePanel)
        {

            // One byte per terminal slot, sized by TERMINAL_MAX_COUNT. The device fills it through
            // ref, so it may also replace the array, and the result goes to the panel.
            var answer = new byte[(int)ENUM_TERMINALS.TERMINAL_MAX_COUNT];
            _device.ReadConnectedTerminals(ref answer);
            servicePanel.SetConnectedTerminals(answer);
        }

        private void ServiceSettingsPanel_SetTerminalAddressButtonClicked(object sender)
        {
            // A modal window that uses the device's terminal command sender to assign an address.
            var win = new MPJ6SetTerminalAddressWindow(_device.TerminalCommandSender);
            win.ShowDialog();
        }

        private void ManufacturerSettingsPanel_WriteButtonClicked()
        {
            // Same full-configuration write as the service panel.
            _device.WriteConfiguration(_configuration);
        }
    }
}
