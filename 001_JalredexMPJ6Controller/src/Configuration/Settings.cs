/*
 * Holds device-wide settings serialized as XML: the audio input channels, Wi-Fi state and SSID,
 * the local IP, netmask and gateway, and the update server's address. IsModified records whether anything has changed since the
 * last ClearIsModified. Direct property changes set it through SetProperty. Changes inside a
 * channel reach it only after InitAudioInputSettingsPropertyChanged has subscribed the handler, so
 * that method must be called again whenever AudioInputs is replaced, for example after loading or
 * InitializeDefaultAudioInputs. The handler also copies each changed channel value onto that
 * channel's DeviceAudioInput by reflection.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Configuration
{
    [XmlRoot("Settings")]
    public class Settings : INotifyPropertyChanged
    {
        /// <summary>
        /// Records whether subscription has already run, so a later call first detaches from the
        /// current items.
        /// </summary>
        private bool _handlersAttached;

        private bool _isWiFiEnabled;
        private string _wifiSSID;

        private string _networkLocalIP;
        private string _networkNetmask;
        private string _networkGateway;

        private string _updateServerUrl = "http://updates.example.com/mpj6";

        [XmlArray("AudioInputs")]
        [XmlArrayItem("AudioInput")]
        public List<AudioInputSettings> AudioInputs
        {
            get { return _audioInputs;  }
            set { SetProperty(ref _audioInputs, value); }
        }

        public bool IsWiFiEnabled
        {
            get { return _isWiFiEnabled; }
            set { SetProperty(ref _isWiFiEnabled, value); }
        }
        public string WiFiSSID
        {
            get { return _wifiSSID; }
            set { SetProperty(ref _wifiSSID, value); }
        }

        public string NetworkLocalIP
        {
            get { return _networkLocalIP; }
            set { SetProperty(ref _networkLocalIP, value); }
        }
        public string NetworkNetmask
        {
            get { return _networkNetmask; }
            set { SetProperty(ref _networkNetmask, value); }
        }

        public string NetworkGateway
        {
            get { return _networkGateway; }
            set { SetProperty(ref _networkGateway, value); }
        }

        /// <summary>
        /// Address of the update server that serves the update manifest and the update files.
        /// </summary>
        public string UpdateServerUrl
        {
            get { return _updateServerUrl; }
            set { SetProperty(ref _updateServerUrl, value); }
        }

        /// <summary>
        /// Not saved. Any changed property or channel sets it to true, and only ClearIsModified
        /// sets it back to false.
        /// </summary>
        [XmlIgnore]
        public bool IsModified
        {
            get;
            private set;
        }

        public void ClearIsModified()
        {
            IsModified = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Created up front, so AudioInputs is an empty list, not null, before it is loaded or
        /// filled with defaults.
        /// </summary>
        private List<AudioInputSettings> _audioInputs = new List<AudioInputSettings>();

        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;

                // Set before the event is raised, so listeners already see IsModified as true.
                IsModified = true;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Replaces the list with eight enabled channels named from the localized strings IN1 to
        /// IN8, each at volume 37, inside the 1 to 50 range. The setter marks the settings as
        /// modified. The new channels have no DeviceAudioInput and no handler until they are linked
        /// and InitAudioInputSettingsPropertyChanged runs.
        /// </summary>
        public static void InitializeDefaultAudioInputs(Settings settings)
        {
            settings.AudioInputs = new List<AudioInputSettings>
            { 
                new AudioInputSettings { Name = Globalization.GetString("IN1"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN2"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN3"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN4"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN5"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN6"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN7"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
                new AudioInputSettings { Name = Globalization.GetString("IN8"), IsEnabled = true, Volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT },
            };
        }

        internal static void InitAudioInputSettingsPropertyChanged(Settings settings)
        {
            // Detaching first keeps a repeated call from subscribing twice, which would run the
            // handler twice for every channel change.
            if (settings._handlersAttached)
            {
                foreach(var audioInput in settings.AudioInputs)
                {
                    audioInput.PropertyChanged -= settings.AudioInputSettings_PropertyChanged;
                }
            }

            foreach (var audioInput in settings.AudioInputs)
            {
                audioInput.PropertyChanged += settings.AudioInputSettings_PropertyChanged;
            }

            settings._handlersAttached = true;
        }

        /// <summary>
        /// Example: setting a channel's Volume to 40 raises "Volume". The handler reads that
        /// property from the AudioInputSettings and writes 40 to the same-named property of its
        /// DeviceAudioInput. Every changed property name must therefore exist and be writable on
        /// AudioInput with a compatible type, and DeviceAudioInput must be linked, or the
        /// reflection calls throw.
        /// </summary>
        private void AudioInputSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Set before the copy, so the flag is true even if the copy throws.
            this.IsModified = true;
            // update properties of DeviceAudioInput
            var audioInputSettings = sender as AudioInputSettings;
            if (audioInputSettings != null)
            {
                var sourcePropInfo = typeof(AudioInputSettings).GetProperty(e.PropertyName);
                var destPropInfo = typeof(AudioInput).GetProperty(e.PropertyName);
                var oVal = sourcePropInfo.GetValue(audioInputSettings);
                destPropInfo.SetValue(audioInputSettings.DeviceAudioInput, oVal);
            }
        }
    }
}
