/*
 * Edits Wi-Fi and network settings held in a Settings object shared with the owner. Each handler
 * copies the relevant view-model values into that Settings object and then raises an event
 * carrying the same instance, so subscribers read the updated values. The view model is built from
 * the Settings and set as DataContext before InitializeComponent.
 */
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using System.Windows;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public partial class WiFiSettingsPanel : UserControl
    {
        public delegate void WiFiEnabledCheckedHandler(Settings settings);
        public delegate void WriteWiFiSettingseButtonClickedHandler(Settings settings, string wifiSSID, string password);
        public delegate void WriteNetworkSettingsClickedHandler(Settings settings);
        public event WiFiEnabledCheckedHandler WiFiEnabledChecked;
        public event WriteWiFiSettingseButtonClickedHandler WriteWiFiSettingseButtonClicked;
        public event WriteNetworkSettingsClickedHandler WriteNetworkSettingsClicked;
        private readonly Settings _settings;
        private readonly DeviceConfigurationExtenstion _configuration;
        private readonly WiFiSettingsPanelViewModel _viewModel;
        public WiFiSettingsPanel(Settings settings, DeviceConfigurationExtenstion configuration)
        {
            this._settings = settings;
            this._configuration = configuration;
            _viewModel = new WiFiSettingsPanelViewModel(settings);
            this.DataContext = _viewModel;

            InitializeComponent();
        }
        private void CheckBox_IsWiFiEnabled_Click(object sender, RoutedEventArgs e)
        {
            // The enabled flag is written to Settings and announced on every click, rather than
            // waiting for a Write button.
            _settings.IsWiFiEnabled = _viewModel.IsWiFiEnabled;
            WiFiEnabledChecked?.Invoke(_settings);
        }
        private void Button_WriteWiFiSettings_Click(object sender, RoutedEventArgs e)
        {
            // The SSID is both stored in Settings and passed to the event. The password is read
            // directly from the PasswordBox and only passed as an event argument; it is not
            // written to Settings here.
            _settings.WiFiSSID = _viewModel.WiFiSSID;
            WriteWiFiSettingseButtonClicked?.Invoke(_settings, _viewModel.WiFiSSID, PasswordBox_WiFiPassword.Password);
        }

        private void Button_WriteNetworkSettings_Click(object sender, RoutedEventArgs e)
        {
            // The local IP, netmask and gateway are all copied before the event fires, so a
            // handler sees them as one consistent set.
            _settings.NetworkLocalIP = _viewModel.NetworkLocalIP;
            _settings.NetworkNetmask = _viewModel.NetworkNetmask;
            _settings.NetworkGateway = _viewModel.NetworkGateway;
            WriteNetworkSettingsClicked?.Invoke(_settings);
        }
    }
}
