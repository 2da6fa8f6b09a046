using System.ComponentModel;
using NortaTra;

namespace Jalredex.MPJ6Controller.Hardware.Terminals
{
    /// <summary>
    /// One terminal of the main unit: its address, seat number, name, mic, team and headphones state.
    /// </summary>
    public class TerminalBase : INotifyPropertyChanged
    {
        private string _name;
        private bool _micOn;
        private ENUM_GROUPS _teamId = ENUM_GROUPS.GROUP1;
        private int _volume = ENUM_TERMINAL_VOLUME.DEFAULT;
        private bool _headphonesOff;

        public ENUM_TERMINALS ID { get; private set; }

        public int Number { get; private set; }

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

        public bool MicOn
        {
            get { return _micOn; }
            set
            {
                if (_micOn != value)
                {
                    _micOn = value;
                    NotifyPropertyChanged("MicOn");
                }
            }
        }

        public ENUM_GROUPS TeamId
        {
            get { return _teamId; }
            set
            {
                if (_teamId != value)
                {
                    _teamId = value;
                    NotifyPropertyChanged("TeamId");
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

        public bool HeadphonesOff
        {
            get { return _headphonesOff; }
            set
            {
                if (_headphonesOff != value)
                {
                    _headphonesOff = value;
                    NotifyPropertyChanged("HeadphonesOff");
                }
            }
        }

        public TerminalBase(ENUM_TERMINALS id, int number)
        {
            ID = id;
            Number = number;
            _name = GetNameById(this);
        }

        /// <summary>
        /// The name shown for a terminal: N1 and N2 for the two master terminals, the seat number for the others.
        /// </summary>
        public static string GetNameById(TerminalBase terminal)
        {
            switch (terminal.ID)
            {
                case ENUM_TERMINALS.TERMINAL_MASTER1: return "N1";
                case ENUM_TERMINALS.TERMINAL_MASTER2: return "N2";
                default: return terminal.Number.ToString();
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
