/*
 * Defines team-work modes that split the student terminals into teams and drive the main unit
 * through the shared device singleton. Each subclass sets its label, code and colour list in its
 * constructor. Initialize must run before the other methods: it builds the Team objects with
 * CreateTeams and puts every terminal into the first team. Activate then sends headphone routing
 * and syncs each terminal's team fields from team membership. TeamWorkModeManyTeams can also
 * redistribute the terminals with DivideIntoTeams, sending headphone and microphone commands for
 * each terminal as it is placed. TeamWorkModeCollection is an observable list of modes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using NortaTra;
using NortaTra.DeviceCommands;
using System.Windows.Media;
using Jalredex.MPJ6Controller.Localization;

namespace Jalredex.MPJ6Controller.Modules.LanguageLaboratory
{
    /// <summary>
    /// Specifies student team work mode in Language Laboratory
    /// </summary>
    public class TeamWorkModeCollection : ObservableCollection<TeamWorkMode>
    {
        public TeamWorkModeCollection()
            : base()
        { }

        /// <summary>
        /// Copies the given modes into a new collection, in the order they are listed.
        /// </summary>
        public TeamWorkModeCollection(IEnumerable<TeamWorkMode> oc)
            : base(oc)
        { }
    }

    /// <summary>
    /// A way of dividing the student terminals into teams; the subclasses make the teams and the device
    /// commands that set them up.
    /// </summary>
    public abstract class TeamWorkMode : INotifyPropertyChanged
    {
        #region members
        /// <summary>
        /// Every mode sends its commands through this single device instance.
        /// </summary>
        protected readonly DeviceSingleton _device = DeviceSingleton.Instance;
        /// <summary>
        /// The terminal set that Initialize distributes into teams; it comes from the constructor.
        /// </summary>
        protected readonly GuiStudentTerminalCollection _studentTerminals;
        protected string _label;
        protected TeamWorkModeCodes _code;
        /// <summary>
        /// Starts empty, and AddStudentTerminalsToDefaultTeam reads index 0, so Initialize must
        /// replace it before any other team method runs.
        /// </summary>
        protected ObservableCollection<Team> _teams = new ObservableCollection<Team>();
        #endregion

        #region properties
        public string Label
        {
            get { return _label; }
        }

        public TeamWorkModeCodes Code
        {
            get { return _code; }
        }

        /// <summary>
        /// Assigned by each subclass constructor; CreateTeams picks colours from this list.
        /// </summary>
        public List<Brush> TeamColors { get; protected set; }

        public ObservableCollection<Team> Teams
        {
            get { return _teams; }
            set
            {
                // Assigning the same collection instance raises no PropertyChanged.
                if (_teams != value)
                {
                    _teams = value;
                    NotifyPropertyChanged("Teams");
                }
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Sets only the terminal set; each derived constructor must fill in _label, _code and
        /// TeamColors.
        /// </summary>
        protected TeamWorkMode(GuiStudentTerminalCollection studentTerminals)
        {
            _studentTerminals = studentTerminals;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Makes the mode's teams and puts every student terminal into the first one.
        /// </summary>
        public abstract void Initialize();

        /// <summary>
        /// Sends the mode's team routing to the main unit.
        /// </summary>
        public virtual void Activate()
        {
            // All terminals are reset to normal mode first. Headphones are then routed team by
            // team, and the terminals' team fields are synced last.
            _device.TerminalModuleCommand_SetIndividualMode(ENUM_TERMINALS.TERMINAL_ALL, ENUM_MODES.MODE_NORMAL);
            SetTerminalsHeadphonesToTeams();
            SetAllStudentTerminalsTeamTheyBelongs();
        }
        #endregion

        #region protected methods
        /// <summary>
        /// Team i gets group (ENUM_GROUPS)i, audio input 1, and colour i modulo the colour count.
        /// For example, 3 teams named "Group" with numbering give "Group 1", "Group 2" and "Group
        /// 3", and with 16 colours a 17th team would reuse colour 0. The colour list must not be
        /// empty, or the modulo divides by zero.
        /// </summary>
        protected ObservableCollection<Team> CreateTeams(int numberOfTeams, List<Brush> teamColors, string teamName, bool appendTeamNumber)
        {
            var teams = new ObservableCollection<Team>();
            for (int i = 0; i < numberOfTeams; i++)
            {
                string name = appendTeamNumber ? teamName + " " + (i + 1) : teamName;
                teams.Add(new Team((ENUM_GROUPS)i, name, ENUM_AUDIO_INPUTS.AUDIO_INPUT1, teamColors[i % teamColors.Count]));
            }
            return teams;
        }

        protected void AddStudentTerminalsToDefaultTeam()
        {
            // Every team is emptied first, so a terminal cannot end up listed in two teams after
            // the reset.
            foreach (Team team in _teams)
            {
                team.StudentTerminals.Clear();
            }

            Team defaultTeam = _teams[0];
            foreach (GuiStudentTerminal terminal in _studentTerminals)
            {
                terminal.Team = defaultTeam;
                defaultTeam.StudentTerminals.Add(terminal);
            }
        }

        protected void SetTerminalsHeadphonesToTeams()
        {
            foreach (Team team in _teams)
            {
                // Each team sends its own headphone routing for its members.
                team.SetAllHeadphonesToThisTeam();
            }
        }

        /// <summary>
        /// Rebuilds each terminal's Team reference and its hardware TeamId from the team lists,
        /// which are treated as the source of truth.
        /// </summary>
        protected void SetAllStudentTerminalsTeamTheyBelongs()
        {
            foreach (Team team in _teams)
            {
                foreach (GuiStudentTerminal terminal in team.StudentTerminals)
                {
                    terminal.Team = team;
                    terminal.Terminal.TeamId = team.ID;
                }
            }
        }

        protected void MoveAllTerminalsToTemporaryTeam(Team temporaryTeam)
        {
            foreach (Team team in _teams)
            {
                foreach (GuiStudentTerminal terminal in team.StudentTerminals)
                {
                    terminal.Team = temporaryTeam;
                    temporaryTeam.StudentTerminals.Add(terminal);
                }
                // Each team's list is cleared only after its loop ends, because changing an
                // ObservableCollection while it is being enumerated throws.
                team.StudentTerminals.Clear();
            }
        }

        protected void SortAllStudentTerminals()
        {
            foreach (Team team in _teams)
            {
                // Each team sorts its own member list.
                team.SortStudents();
            }
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class TeamWorkModeIndividual : TeamWorkMode
    {
        #region members
        /// <summary>
        /// A single colour for the one team this mode creates.
        /// </summary>
        private readonly List<Brush> TEAM_COLORS = new List<Brush>()
        {
            //team colors (1):
            new SolidColorBrush(Color.FromRgb(0, 0, 144))
        };
        #endregion

        #region constructors
        public TeamWorkModeIndividual(GuiStudentTerminalCollection studentTerminals)
            : base(studentTerminals)
        {
            _label = Globalization.GetString("TeamWorkMode_Individual");
            _code = TeamWorkModeCodes.Individual;

            TeamColors = TEAM_COLORS;
        }
        #endregion

        #region public methods
        public override void Initialize()
        {
            // The setter already raises PropertyChanged when the instance changes; the call below
            // raises the Teams notification regardless.
            Teams = CreateTeams(1, TeamColors, Globalization.GetString("Group"), true);
            NotifyPropertyChanged("Teams");

            AddStudentTerminalsToDefaultTeam();
        }

        /// <summary>
        /// Unlike the base Activate, this sends no normal-mode reset. It routes headphones, turns
        /// every microphone off, and then switches all terminals to individual work.
        /// </summary>
        public override void Activate()
        {
            SetTerminalsHeadphonesToTeams();

            Team.SetAllMicsOn(Teams, false);

            //if on student terminal that button will be pressed, that terminal will generate change events
            //to overwrite previous settings:
            _device.TerminalModuleCommand_SetIndividualMode(ENUM_TERMINALS.TERMINAL_ALL, ENUM_MODES.MODE_INDIVIDUAL_WORK);
            SetAllStudentTerminalsTeamTheyBelongs();
        }
        #endregion
    }

    class TeamWorkModeManyTeams : TeamWorkMode
    {
        #region members
        /// <summary>
        /// Colours are used in order by team index; if there are more teams than colours,
        /// CreateTeams starts the list again from the first colour.
        /// </summary>
        private readonly List<Brush> TEAM_COLORS = new List<Brush>()
        {
            //team colors (16): if changed, change 'numberOfTeams' -->
            new SolidColorBrush(Color.FromRgb(0, 74, 173)),
            new SolidColorBrush(Color.FromRgb(255, 145, 77)),
            new SolidColorBrush(Color.FromRgb(94, 23, 235)),
            new SolidColorBrush(Color.FromRgb(70, 196, 85)),
            new SolidColorBrush(Color.FromRgb(255, 102, 196)),
            new SolidColorBrush(Color.FromRgb(255, 49, 49)),
            new SolidColorBrush(Color.FromRgb(0, 209, 230)),
            new SolidColorBrush(Color.FromRgb(255, 215, 4)),
            new SolidColorBrush(Color.FromRgb(142, 93, 72)),
            new SolidColorBrush(Color.FromRgb(115, 115, 115)),
            new SolidColorBrush(Color.FromRgb(62, 125, 102)),
            new SolidColorBrush(Color.FromRgb(82, 113, 255)),
            new SolidColorBrush(Color.FromRgb(203, 108, 230)),
            new SolidColorBrush(Color.FromRgb(52, 10, 27)),
            new SolidColorBrush(Color.FromRgb(0, 255, 171)),
            new SolidColorBrush(Color.FromRgb(230, 0, 91)),
        };
        #endregion

        #region constructors
        public TeamWorkModeManyTeams(GuiStudentTerminalCollection studentTerminals)
            : base(studentTerminals)
        {
            _label = Globalization.GetString("TeamWorkMode_ManyTeams");
            _code = TeamWorkModeCodes.ManyTeams;

            TeamColors = TEAM_COLORS;
        }
        #endregion

        #region public methods
        public override void Initialize()
        {
            // The team count comes from the hardware group enumeration, not from the colour list.
            int numberOfTeams = (int)ENUM_GROUPS.GROUP_COUNT;
            Teams = CreateTeams(numberOfTeams, TeamColors, Globalization.GetString("Group"), true);

            AddStudentTerminalsToDefaultTeam();
        }

        /// <summary>
        /// Divide student terminals into teams, randomly or in order, of the given size or of random size between 3 and 8 students on each.
        /// </summary>
        public void DivideIntoTeams(bool isRandom, int maxTerminalsPerTeam = 0)
        {
            // Seeded from the tick count, so each call generally gives a different split.
            Random rnd = new Random(Environment.TickCount);
            // This holding team uses GROUP9 and no audio input, and it is never added to _teams;
            // it only collects the terminals during the reset.
            Team temporaryTeam = new Team(ENUM_GROUPS.GROUP9, "Temporary", ENUM_AUDIO_INPUTS.AUDIO_INPUT_NONE, Team.TEMPORARY_TEAM_COLOR);
            MoveAllTerminalsToTemporaryTeam(temporaryTeam); //reset teams

            // A snapshot in terminal-number order. After the next line clears the holding team,
            // this list is the only place the unassigned terminals are kept.
            List<GuiStudentTerminal> temporaryTeamTerminals = new List<GuiStudentTerminal>(temporaryTeam.StudentTerminals.OrderBy(s => s.Number));
            temporaryTeam.StudentTerminals.Clear(); //empty the team
            int teamIndex = 0;
            // Once the last team is reached, every remaining terminal stays in it, however many
            // there are.
            int maxTeamIndex = Teams.Count - 1;

            int terminalsInCurrentTeamCounter = 0;
            // A size of 0 or less means random sizes. Random.Next has an exclusive upper bound, so
            // each team's limit falls between 3 and 8.
            int maximumTerminalsInCurrentTeam = (maxTerminalsPerTeam > 0) ? maxTerminalsPerTeam : rnd.Next(3, 9); //generate 3..8 for first team

            //fill all student teams with terminals:
            while (temporaryTeamTerminals.Count > 0)
            {
                //move next random terminal from temporary team to student team:
                GuiStudentTerminal terminal;
                // The random mode picks any remaining terminal; the ordered mode always takes the
                // lowest-numbered one left.
                if (isRandom)
                {
                    int index = rnd.Next(0, temporaryTeamTerminals.Count);
                    terminal = temporaryTeamTerminals[index];
                }
                else //sorted
                {
                    terminal = temporaryTeamTerminals[0];
                }

                Team team = _teams[teamIndex];
                terminal.Team = team;
                // Placed terminals are deselected, so no earlier selection carries into the new
                // teams.
                terminal.IsSelected = false;

                //set team number inside student terminal
                InterpreterTerminal interpreterTerminal = terminal.Terminal as InterpreterTerminal;
                // Only interpreter terminals get their hardware TeamId set here; other terminal
                // types keep their previous value.
                if (interpreterTerminal != null)
                {
                    interpreterTerminal.TeamId = team.ID;
                }

                team.StudentTerminals.Add(terminal);

                //send command to set headphones to team:
                _device.SetTerminalHeadphones(terminal.ID, team.ID); //terminal module command

                //set mic state and send mic command:
                GuiStudentTerminal.SetMicOn(terminal, terminal.MicOn); //terminal module command
                // The terminal's current microphone state is reapplied and sent again after the
                // move, so the unit gets it for the new routing.
                GuiStudentTerminal.SendMicOnCommand(_device, terminal); //device command

                //move terminal to new list to distinguish how many terminals are in each team:
                temporaryTeamTerminals.Remove(terminal);

                //team index moving to the next team when size is filled:
                terminalsInCurrentTeamCounter++;
                // The current team closes only if more than one terminal still remains, so a lone
                // leftover joins the current team instead of starting one by itself. For example,
                // with a size of 3 and 7 terminals, team 1 gets 3 and team 2 gets 4.
                if (terminalsInCurrentTeamCounter >= maximumTerminalsInCurrentTeam && temporaryTeamTerminals.Count > 1) //move to next team when current is full
                {
                    terminalsInCurrentTeamCounter = 0;

                    // On the last team the counter still resets, but the index no longer advances.
                    if (teamIndex < maxTeamIndex)
                    {
                        teamIndex++;

                        if (maxTerminalsPerTeam == 0)
                        {
                            maximumTerminalsInCurrentTeam = rnd.Next(3, 9);
                        }
                        else
                        {
                            maximumTerminalsInCurrentTeam = maxTerminalsPerTeam;
                        }
                    }
                }
            }

            // Each team's list is sorted after the split, so randomly chosen members are still
            // listed in order.
            SortAllStudentTerminals();
        }
        #endregion
    }

    /// <summary>
    /// Specifies teacher TeamWork default team (Team 1) work mode in Language Laboratory
    /// </summary>
    public class TeamWorkModeOneTeam : TeamWorkMode
    {
        #region members
        private readonly List<Brush> TEAM_COLORS = new List<Brush>()
        {
            //team colors (1):
            new SolidColorBrush(Color.FromRgb(0, 0, 144))
        };
        #endregion

        #region constructors
        public TeamWorkModeOneTeam(GuiStudentTerminalCollection studentTerminals)
            : base(studentTerminals)
        {
            _label = Globalization.GetString("TeamWorkMode_OneTeam");
            _code = TeamWorkModeCodes.OneTeam;

            TeamColors = TEAM_COLORS;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Creates one numbered team and puts every terminal into it. Activation uses the base
        /// routing, which first resets all terminals to normal mode.
        /// </summary>
        public override void Initialize()
        {
            Teams = CreateTeams(1, TeamColors, Globalization.GetString("Group"), true);

            AddStudentTerminalsToDefaultTeam();
        }
        #endregion
    }
}
