/*
 * Represents one team of student terminals with a name, a colour and a selected audio input, and
 * turns team-wide actions into device commands. Name, StudentTerminals and SelectedAudioInputCode
 * raise PropertyChanged only when their value changes, so bound views refresh. The mic and
 * headphone actions walk the team's terminals and send one command per terminal through the shared
 * device instance. Static helpers turn a team number into a one-bit mask.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using NortaTra;
using NortaTra.DeviceCommands;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using NortaTra.Terminals.Commands;

namespace Jalredex.MPJ6Controller.Modules.LanguageLaboratory
{    
    public class Team : ISelectedAudioInput, INotifyPropertyChanged
    {
        /// <summary>
        /// Every team uses the same device instance, and all commands below go through it.
        /// </summary>
        private DeviceSingleton _device = DeviceSingleton.Instance;

        public static Brush DEFAULT_TEAM_COLOR = new SolidColorBrush(Color.FromRgb(255, 128, 128));
        public static Brush TEMPORARY_TEAM_COLOR = new SolidColorBrush(Colors.Yellow);

        /// <summary>
        /// Stays NONE when the parameterless constructor is used, because ID has no setter.
        /// </summary>
        private ENUM_GROUPS _id = ENUM_GROUPS.GROUP_NONE;
        public ENUM_GROUPS ID
        {
            get { return _id; }
        }
        private string _name = "";

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        private GuiStudentTerminalCollection _studentTerminals = new GuiStudentTerminalCollection();

        public GuiStudentTerminalCollection StudentTerminals
        {
            get { return _studentTerminals; }
            set
            {
                if (_studentTerminals != value)
                {
                    _studentTerminals = value;
                    this.NotifyPropertyChanged();
                }
            }
        }

        private ENUM_AUDIO_INPUTS _selectedAudioInputCode;

        public ENUM_AUDIO_INPUTS SelectedAudioInputCode
        {
            get { return _selectedAudioInputCode; }
            set
            {
                if (_selectedAudioInputCode != value)
                {
                    _selectedAudioInputCode = value;
                    this.NotifyPropertyChanged();
                }
            }
        }
        
        public Brush TeamColorBrush { get; set; }

        public Team() { }

        /// <summary>
        /// Values go through the properties, so their change checks run, although no handler can be
        /// attached yet.
        /// </summary>
        public Team(ENUM_GROUPS id, string name, ENUM_AUDIO_INPUTS audioInput, Brush teamColorBrush)
            : this(id, name, audioInput)
        {
            TeamColorBrush = teamColorBrush;
        }

        /// <summary>
        /// A team without a colour (its brush is set apart).
        /// </summary>
        public Team(ENUM_GROUPS id, string name, ENUM_AUDIO_INPUTS audioInput)
        {
            _id = id;
            Name = name;
            SelectedAudioInputCode = audioInput;
        }

        public void SortStudents()
        {
            // Builds a new collection ordered by Number and assigns it through the property, so
            // the setter raises PropertyChanged for StudentTerminals when the instance differs.
            this.StudentTerminals = new GuiStudentTerminalCollection(this.StudentTerminals.OrderBy(s => s.Number));
        }

        /// <summary>
        /// Switches the LEDs off on every student terminal once, then sets each team's microphones
        /// and LEDs.
        /// </summary>
        public static void SetAllMicsOn(IEnumerable<Team> teams, bool micOn)
        {
            DeviceSingleton.Instance.TerminalModuleCommand_SetLeds(ENUM_TERMINALS.TERMINAL_ALL, TerminalLedConstants.LedOff_LedColorMode);
            foreach (Team team in teams)
            {
                team.SetAllMicsOn(micOn);
            }
        }

        /// <summary>
        /// Sets the LED and microphone of each of this team's terminals.
        /// </summary>
        public void SetAllMicsOn(bool micOn)
        {
            foreach (GuiStudentTerminal student in this._studentTerminals)
            {
                GuiStudentTerminal.SetMicOn(student, micOn);
                GuiStudentTerminal.SendMicOnCommand(this._device, student);
            }

            // Raised by hand because only the items changed, not the collection instance, so the
            // setter would not fire.
            NotifyPropertyChanged("StudentTerminals");
        }

        public void SetAllHeadphonesToThisTeam()
        {
            foreach (GuiStudentTerminal guiTerminal in this._studentTerminals)
            {
                // Interpreter terminals also keep the team ID locally, but every terminal gets the
                // headphone command.
                if (guiTerminal.Terminal is Hardware.Terminals.InterpreterTerminal)
                { guiTerminal.Terminal.TeamId = this._id; }
                this._device.SetTerminalHeadphones(guiTerminal.ID, this._id);
            }
        }

        public static uint TeamIndexToTeamMask(int teamIndex)
        {
            // One bit per team index, so index 2 gives 4.
            return (uint)1 << teamIndex;
        }

        public static uint TeamIdToTeamMask(ENUM_GROUPS team)
        {
            // IDs below 16 map to a single bit, so ID 3 gives binary 1000 (8), and larger IDs give
            // an empty mask.
            if (team < ENUM_GROUPS.GROUP_COUNT)
            {
                return (uint)1 << (int)team;
            }
            else
                return 0;
            
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters can call this without
        /// an argument.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
