using System.ComponentModel;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
    /// <summary>
    /// One audio input of the main unit. Name, IsEnabled and Volume are copied from its AudioInputSettings.
    /// </summary>
    public class AudioInput : INotifyPropertyChanged
    {
        private string _name;
        private bool _isEnabled;
        private int _volume = AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT;

        public ENUM_AUDIO_INPUTS Code { get; private set; }

        /// <summary>
        /// The input's label on the main unit (IN1 to IN8).
        /// </summary>
        public string Label { get; private set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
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

        public AudioInput(ENUM_AUDIO_INPUTS code)
        {
            Code = code;
            Label = "IN" + ((int)code + 1);
            _name = Label;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
