/*
 * Shows read-only version details: the device's serial number, firmware and terminal information,
 * plus version numbers of the running application assembly. The panel builds its view model from
 * the device it is given and sets it as DataContext before InitializeComponent, so bindings
 * resolve against it.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public partial class ApplicationInfoPanel : UserControl
    {
        private readonly ApplicationInfoPanelViewModel _viewModel;
        public ApplicationInfoPanel(DeviceSingleton device)
        {
            _viewModel = new ApplicationInfoPanelViewModel(device);
            DataContext = _viewModel;
            InitializeComponent();
        }
    }
    class ApplicationInfoPanelViewModel
    {
        private readonly DeviceSingleton _device;
        /// <summary>
        /// Each device property reads the device on every get, so a binding shows whatever the
        /// device holds when it is evaluated.
        /// </summary>
        public string SerialNumber => _device.SerialNumber;
        public string FirmwareVersion => _device.Version;
        public string TerminalsTypeText => _device.TerminalsTypeText;
        public string TerminalFirmwareVersion => _device.TerminalFirmwareVersion;
        public string AssemblyVersion => Assembly.GetExecutingAssembly().GetName().Version.ToString();
        /// <summary>
        /// FileVersion and ProductVersion come from the file version resource of the assembly at
        /// its load path, so they can differ from AssemblyVersion.
        /// </summary>
        public string FileVersion => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        public string ProductVersion => FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).ProductVersion;
        public ApplicationInfoPanelViewModel(DeviceSingleton device)
        {
            _device = device;
        }
    }
}
