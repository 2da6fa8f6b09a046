/*
 * Describes one audio input channel: its display name, whether it is on, and its volume, saved as
 * XML attributes. Each stored change raises PropertyChanged, and Settings listens for that to copy
 * the new value onto the linked AudioInput device object. The device link and its label are never
 * saved.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Configuration
{
    public class AudioInputSettings : INotifyPropertyChanged
    {
        private string _name;
        private bool _isEnabled;
        private int _volume;

        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }
 
        [XmlAttribute]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        [XmlAttribute]
        public int Volume
        {
            get { return _volume; }
            set { SetProperty(ref _volume, value); }
        }

        /// <summary>
        /// MinVolume and MaxVolume give a fixed range of 1 to 50 for the interface to use. The
        /// Volume setter does not clamp, so any int is stored.
        /// </summary>
        [XmlIgnore]
        public int MinVolume
	      {
            get { return AudioInputsConstants.AUDIO_INPUT_VOLUME_MIN; }
	      }
        [XmlIgnore]
        public int MaxVolume
	      {
            get { return AudioInputsConstants.AUDIO_INPUT_VOLUME_MAX; }
	      }

        [XmlIgnore]
        public AudioInput DeviceAudioInput { get; set; }

        [XmlIgnore]
        public string Label
        {
            // Returns null while no DeviceAudioInput is linked.
            get => DeviceAudioInput?.Label;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when the stored value actually changes.
        /// </summary>
        protected void SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (!Equals(storage, value))
            {
                storage = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
