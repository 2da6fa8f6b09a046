/*
 * Lets the user edit manufacturer-level options and passes them back to the panel's owner. The
 * view model is built from the shared configuration for binding. On Write, the chosen values are
 * copied into that configuration, and only then is WriteButtonClicked raised, so a handler sees
 * the updated values.
 */
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using System.Windows;
using System.Windows.Controls;
namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public partial class ManufacturerSettingsPanel : UserControl
    {
        public delegate void WriteButtonClickedHandler();
        public event WriteButtonClickedHandler WriteButtonClicked;
        private readonly DeviceConfigurationExtenstion _configuration;
        private readonly ManufacturerSettingsPanelViewModel _viewModel;
        public ManufacturerSettingsPanel(DeviceConfigurationExtenstion configuration)
        {
            this._configuration = configuration;
            _viewModel = new ManufacturerSettingsPanelViewModel(configuration);
            DataContext = _viewModel;
            InitializeComponent();
        }
        private void Button_Write_Click(object sender, RoutedEventArgs e)
        {
            // The event takes no arguments, so subscribers must read the new values from the
            // configuration object they share with this panel.
            _configuration.SimultaneousInterpretationMode = _viewModel.SelectedSimultaneousInterpretationMode;
            _configuration.IsDebugOnUsart2Enabled = _viewModel.IsDebugOnUsart2Enabled;
            WriteButtonClicked?.Invoke();
        }
    }
}
