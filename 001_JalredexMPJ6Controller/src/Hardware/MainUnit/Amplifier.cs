using System.ComponentModel;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
    /// <summary>
    /// The main unit's amplifier state; DeviceSingleton's WriteAmplifier methods send it to the unit.
    /// </summary>
    public class Amplifier : ISelectedAudioInput, INotifyPropertyChanged
    {
        private bool _isPowerOn;
        private bool _isMuted;
        private int _volume = AmplifierVolume.VOLUME_DEFAULT;
        private int _mixingVolume;
        private bool _isMixingInactive = true;
        private ENUM_AUDIO_INPUTS _selectedAudioInputCode = ENUM_AUDIO_INPUTS.AUDIO_INPUT1;

        public bool IsPowerOn
        {
            get { return _isPowerOn; }
            set
            {
                if (_isPowerOn != value)
                {
                    _isPowerOn = value;
                    NotifyPropertyChanged("IsPowerOn");
                }
            }
        }

        public bool IsMuted
        {
            get { return _isMuted; }
            set
            {
                if (_isMuted != value)
                {
                    _isMuted = value;
                    NotifyPropertyChanged("IsMuted");
                }
            }
        }

        public int Volume
        {
            get { return _volume; }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    NotifyPropertyChanged("Volume");
                }
            }
        }

        public int MixingVolume
        {
            get { return _mixingVolume; }
            set
            {
                if (_mixingVolume != value)
                {
                    _mixingVolume = value;
                    NotifyPropertyChanged("MixingVolume");
                }
            }
        }

        public bool IsMixingInactive
        {
            get { return _isMixingInactive; }
            set
            {
                if (_isMixingInactive != value)
                {
                    _isMixingInactive = value;
                    NotifyPropertyChanged("IsMixingInactive");
                }
            }
        }

        public ENUM_AUDIO_INPUTS SelectedAudioInputCode
        {
            get { return _selectedAudioInputCode; }
            set
            {
                if (_selectedAudioInputCode != value)
                {
                    _selectedAudioInputCode = value;
                    NotifyPropertyChanged("SelectedAudioInputCode");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
