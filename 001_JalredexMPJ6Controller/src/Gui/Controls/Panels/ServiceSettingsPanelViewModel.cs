/*
 * Prepares the service settings panel. It builds a fixed list of localized sync serial speed
 * entries, takes the speed currently held by the device configuration, and holds an array of
 * connected terminals. The list and the terminal array notify bindings through SetProperty. The
 * selected speed is an auto-property set once in the constructor and raises no change event.
 */
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;
using NortaTra;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    class ServiceSettingsPanelViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly DeviceConfigurationExtenstion _configuration;

        private List<KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>> _syncSerialSpeeds;
        public List<KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>> SyncSerialSpeeds
        {
            get { return _syncSerialSpeeds; }
            set { SetProperty(ref _syncSerialSpeeds, value); }
        }

        public ENUM_SYNC_SERIAL_SPEED SelectedSyncSerialSpeed { get; set; }

        /// <summary>
        /// Starts as an empty array rather than null, so a bound list shows no rows before the
        /// first assignment. object.Equals compares arrays by reference, so changing elements in
        /// place raises nothing; assign a new array to refresh the view.
        /// </summary>
        private ConnectedTerminalInfo[] _connectedTerminals = new ConnectedTerminalInfo[0];
        public ConnectedTerminalInfo[] ConnectedTerminals
        {
            get { return _connectedTerminals; }
            set { SetProperty(ref _connectedTerminals, value); }
        }

        public ServiceSettingsPanelViewModel(DeviceConfigurationExtenstion configuration)
        {
            _configuration = configuration;

            // Entries run from the very high speed down to the two extra low ones. Each key is the
            // localized caption fetched now, so the captions follow the language active when the
            // view model is built.
            SyncSerialSpeeds = new List<KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>>()
            {
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_VERY_HIGH"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_VERY_HIGH),
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_HIGH"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_HIGH),
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_MID"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_MID),
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_LOW"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_LOW),
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_VERY_LOW"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_VERY_LOW),
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_EXTRA_LOW1"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_EXTRA_LOW1),
                new KeyValuePair<string, ENUM_SYNC_SERIAL_SPEED>(Globalization.GetString("SYNC_SERIAL_SPEED_EXTRA_LOW2"), ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_EXTRA_LOW2),
            };

            // Read from _configuration only once; the view model keeps no link that would refresh
            // it later.
            SelectedSyncSerialSpeed = _configuration.SyncSerialSpeed;
        }

        #region INotifyPropertyChanged implementation
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers at construction time, the ?. call does nothing, so assigning the
        /// speed list in the constructor only stores it.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!object.Equals(storage, value))
            {
                storage = value;
                this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion // INotifyPropertyChanged implementation
    }
}
