using System.ComponentModel;
using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Modules.LanguageLaboratory;
using NortaTra;
using NortaTra.Terminals.Commands;

namespace Jalredex.MPJ6Controller.Gui.Controls.Terminals
{
    /// <summary>
    /// A student terminal as the screens show it: the device terminal, the student seated on it, its team and
    /// whether it is selected.
    /// </summary>
    public class GuiStudentTerminal : INotifyPropertyChanged
    {
        private Student _student;
        private Team _team;
        private bool _isSelected;
        private double _left;
        private double _top;

        public TerminalBase Terminal { get; private set; }

        public ENUM_TERMINALS ID
        {
            get { return Terminal.ID; }
        }

        public int Number
        {
            get { return Terminal.Number; }
        }

        public string Name
        {
            get { return Terminal.Name; }
        }

        public bool MicOn
        {
            get { return Terminal.MicOn; }
            set
            {
                if (Terminal.MicOn != value)
                {
                    Terminal.MicOn = value;
                    NotifyPropertyChanged("MicOn");
                }
            }
        }

        public Student Student
        {
            get { return _student; }
            set
            {
                if (_student != value)
                {
                    _student = value;
                    NotifyPropertyChanged("Student");
                }
            }
        }

        public Team Team
        {
            get { return _team; }
            set
            {
                if (_team != value)
                {
                    _team = value;
                    NotifyPropertyChanged("Team");
                }
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Position of the terminal on the classroom canvas.
        /// </summary>
        public double Left
        {
            get { return _left; }
            set
            {
                if (_left != value)
                {
                    _left = value;
                    NotifyPropertyChanged("Left");
                }
            }
        }

        public double Top
        {
            get { return _top; }
            set
            {
                if (_top != value)
                {
                    _top = value;
                    NotifyPropertyChanged("Top");
                }
            }
        }

        public GuiStudentTerminal(TerminalBase terminal, Student student)
        {
            Terminal = terminal;
            _student = student;
        }

        /// <summary>
        /// Sets the terminal's mic state and lights its LED accordingly (terminal module command).
        /// </summary>
        public static void SetMicOn(GuiStudentTerminal terminal, bool micOn)
        {
            terminal.MicOn = micOn;
            DeviceSingleton.Instance.TerminalModuleCommand_SetLeds(terminal.ID, micOn ? TerminalLedConstants.MicOn_LedColorMode : TerminalLedConstants.LedOff_LedColorMode);
        }

        /// <summary>
        /// Connects or disconnects the terminal's microphone on the main unit (device command).
        /// </summary>
        public static void SendMicOnCommand(DeviceSingleton device, GuiStudentTerminal terminal)
        {
            device.SetTerminalMicOn(terminal.ID, terminal.MicOn);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
