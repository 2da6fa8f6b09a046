/*
 * Builds the choices for a manufacturer settings panel. It holds a fixed list of localized
 * interpretation mode entries, plus the current mode and debug flag copied once from the device
 * configuration passed to the constructor. The list property notifies bindings through
 * SetProperty. The selected mode and the debug flag are plain auto-properties and raise no change
 * event when set.
 */
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;
using NortaTra;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public class ManufacturerSettingsPanelViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly DeviceConfigurationExtenstion _configuration;

        /// <summary>
        /// Each pair holds the localized caption as its key and the mode as its value, so a view
        /// can show the key and bind the value; the order of the list is the display order.
        /// </summary>
        private List<KeyValuePair<string, ENUM_SIM_INTERPRETATION_MODE>> _simultaneousInterpretationModes;
        public List<KeyValuePair<string, ENUM_SIM_INTERPRETATION_MODE>> SimultaneousInterpretationModes
        {
            get { return _simultaneousInterpretationModes; }
            set { SetProperty(ref _simultaneousInterpretationModes, value); }
        }

        public ENUM_SIM_INTERPRETATION_MODE SelectedSimultaneousInterpretationMode { get; set; }

        public bool IsDebugOnUsart2Enabled { get; set; }

        public ManufacturerSettingsPanelViewModel(DeviceConfigurationExtenstion configuration)
        {
            _configuration = configuration;

            SimultaneousInterpretationModes = new List<KeyValuePair<string, ENUM_SIM_INTERPRETATION_MODE>>()
            {
                new KeyValuePair<string, ENUM_SIM_INTERPRETATION_MODE>(Globalization.GetString("STM_NONE"), ENUM_SIM_INTERPRETATION_MODE.STM_NONE),
                new KeyValuePair<string, ENUM_SIM_INTERPRETATION_MODE>(Globalization.GetString("STM_2LANG_2930"), ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930),
                new KeyValuePair<string, ENUM_SIM_INTERPRETATION_MODE>(Globalization.GetString("STM_4LANG_2730"), ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730),
            };

            // Both values are read from _configuration only here, at construction; nothing in this
            // class refreshes them afterwards.
            SelectedSimultaneousInterpretationMode = _configuration.SimultaneousInterpretationMode;

            IsDebugOnUsart2Enabled = _configuration.IsDebugOnUsart2Enabled;
        }

        #region INotifyPropertyChanged implementation
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies only when object.Equals reports a difference; for the list that means a
        /// different instance, so adding items to the existing list raises nothing. propertyName
        /// defaults to the calling property's name through CallerMemberName, and the ?. call does
        /// nothing while there are no subscribers, as during the constructor.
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
