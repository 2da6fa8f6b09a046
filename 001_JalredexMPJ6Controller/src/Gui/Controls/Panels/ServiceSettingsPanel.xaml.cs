/*
 * Service panel for serial sync speed and for detecting and addressing terminals. Button presses
 * are forwarded as events. Only Write first copies a value, the sync speed, into the shared
 * configuration. The owner calls SetConnectedTerminals with detection results, and each result is
 * turned into a named entry that is shown through the view model.
 */
using NortaTra;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public partial class ServiceSettingsPanel : UserControl
    {
        public delegate void WriteButtonClickedHandler(object sender);
        public delegate void DetectTerminalsButtonClickedHandler(object sender);
        public delegate void SetTerminalAddressButtonClickedHandler(object sender);
        public event WriteButtonClickedHandler WriteButtonClicked;
        public event DetectTerminalsButtonClickedHandler DetectTerminalsButtonClicked;
        public event SetTerminalAddressButtonClickedHandler SetTerminalAddressButtonClicked;
        private readonly DeviceConfigurationExtenstion _configuration;
        private readonly ServiceSettingsPanelViewModel _viewModel;
        public ServiceSettingsPanel(DeviceConfigurationExtenstion configuration)
        {
            this._configuration = configuration;
            _viewModel = new ServiceSettingsPanelViewModel(configuration);
            DataContext = _viewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Maps a row index to a display name: 0 gives "N1" and 1 gives "N2". From 2 on, the name
        /// is the index minus one, so index 2 gives "1" and index 5 gives "4".
        /// </summary>
        private string IndexToTerminalName(int i)
        {
            if (i == 0)
                return "N1";
            else if (i == 1)
                return "N2";
            else
                return $"{i - 1}";
        }
        internal void SetConnectedTerminals(byte[] terminalResponses)
        {
            // With 10 configured terminals this gives 14 rows unless the enum maximum is lower.
            // terminalResponses must hold at least that many bytes, or indexing throws
            // IndexOutOfRangeException.
            var size = Math.Min(_configuration.NumberOfTerminals + 2 + 2, (int)ENUM_TERMINALS.TERMINAL_MAX_COUNT);  // delegates + 2 terminals + 2 muse+en
            var result = new ConnectedTerminalInfo[size];
            for (int i = 0; i < size; i++)
            {
                var terminalName = IndexToTerminalName(i);
                // Each byte is cast straight to the response enum. A value with no defined member
                // is kept as its number.
                var terminalResponse = (ENUM_TERMINAL_RESPONSES)terminalResponses[i];
                result[i] = new ConnectedTerminalInfo(terminalName, terminalResponse);
            }
            // The whole array is assigned at once rather than entries being edited in place.
            _viewModel.ConnectedTerminals = result;
        }
        private void Button_Write_Click(object sender, RoutedEventArgs e)
        {
            _configuration.SyncSerialSpeed = _viewModel.SelectedSyncSerialSpeed;
            // Write passes the clicked button as sender, while the detect and set-address handlers
            // pass the panel itself.
            WriteButtonClicked?.Invoke(sender);
        }
        private void Button_DetectConnectedTerminals_Click(object sender, RoutedEventArgs e)
        {
            DetectTerminalsButtonClicked?.Invoke(this);
        }
        private void Button_SetTerminalAddress_Click(object sender, RoutedEventArgs e)
        {
            SetTerminalAddressButtonClicked?.Invoke(this);
        }
    }
}
