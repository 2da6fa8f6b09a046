/*
 * Holds the Wi-Fi switch, SSID and network addresses for a settings panel as bindable properties.
 * Each one is seeded from a Settings object in the constructor and changed through SetProperty,
 * which raises PropertyChanged only when the new value really differs from the stored one.
 */
using Jalredex.MPJ6Controller.Configuration;
using System;
using System.Runtime.CompilerServices;

namespace Jalredex.MPJ6Controller.Gui.Controls.Panels
{
    public class WiFiSettingsPanelViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private bool _isWiFiEnabled;
        public bool IsWiFiEnabled
        {
            get { return _isWiFiEnabled; }
            set { SetProperty(ref _isWiFiEnabled, value); }
        }

        private string _wifiSSID;
        public string WiFiSSID
        {
            get { return _wifiSSID; }
            set { SetProperty(ref _wifiSSID, value); }
        }

        /// <summary>
        /// The addresses are kept as plain strings; nothing here parses or checks their format.
        /// </summary>
        private string _networkLocalIP;
        public string NetworkLocalIP
        {
            get { return _networkLocalIP; }
            set { SetProperty(ref _networkLocalIP, value); }
        }

        private string _networkNetmask;
        public string NetworkNetmask
        {
            get { return _networkNetmask; }
            set { SetProperty(ref _networkNetmask, value); }
        }

        private string _networkGateway;
        public string NetworkGateway
        {
            get { return _networkGateway; }
            set { SetProperty(ref _networkGateway, value); }
        }
            
        /// <summary>
        /// settings must not be null, because every property is read from it directly. A null SSID
        /// or address is simply stored as null.
        /// </summary>
        public WiFiSettingsPanelViewModel(Settings settings)
        {
            IsWiFiEnabled = settings.IsWiFiEnabled;
            WiFiSSID = settings.WiFiSSID;
            NetworkLocalIP = settings.NetworkLocalIP;
            NetworkNetmask = settings.NetworkNetmask;
            NetworkGateway = settings.NetworkGateway;
        }

        #region INotifyPropertyChanged implementation
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Strings compare by value, so assigning an equal SSID text raises no event. The bool also
        /// compares by value after boxing, so setting false while the flag is already false stays
        /// silent.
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
