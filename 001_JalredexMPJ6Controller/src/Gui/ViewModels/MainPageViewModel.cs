/*
 * Shows the teacher's main screen the shared device's terminals, enabled audio inputs and
 * amplifier, and the logged user's preferences, as bindable properties that raise PropertyChanged.
 * Most getters read straight from the device or the user account; the view model itself keeps only
 * selections, toggles, button visibilities and the DSP mode list. The constructor takes the
 * teacher and lector from the first two master terminals, subscribes to the device's change events
 * and builds the DSP mode list. Selecting a team writes that team's ID onto the teacher terminal.
 * When the device's enabled audio inputs change, the selected team and the amplifier are both
 * reset to input A.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Media;

using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Modules.LanguageLaboratory;

using NortaTra;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    public class MainPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The canvas size is fixed at 1500 by 1500. It is exposed read-only through
        /// StudentsListCanvasWidth and StudentsListCanvasHeight, so it never changes at run time
        /// and never raises a notification.
        /// </summary>
        private const double ConstStudentsListCanvasWidth = 1500;
        private const double ConstStudentsListCanvasHeight = 1500;

        /// <summary>
        /// Many properties pass through to this device, so bindings always see the device's current
        /// collections and amplifier rather than values saved at construction.
        /// </summary>
        private readonly DeviceSingleton _device;
        private readonly UserAccount _loggedUser;

        /// <summary>
        /// Created once per view model; TeamWorkModes always returns this same instance and has no
        /// setter.
        /// </summary>
        private readonly TeamWorkModeCollection _modes = new TeamWorkModeCollection();

        private Team _selectedTeam;
        private int _selectedTeamIndex;
        private TeamWorkMode _currentTeamWorkMode;
        private GuiStudentTerminalCollection _visibleStudentTerminals;
        private Visibility _showDivideIntoPairsButton;
        private Visibility _showMoveAllStudentsToThisTeamButton;
        private Visibility _showDivideIntoTeamsButton;
        /// <summary>
        /// This is the only visibility field given a starting value. The other Visibility fields
        /// start at the enum default, Visible, so those buttons show until something sets them.
        /// </summary>
        private Visibility _showIndividualConversationButton = Visibility.Collapsed;
        private bool _individualConversationOn;
        private bool _allMicsOn;
        private string _buttonApp1Text;
        private Visibility _dspModeButtonVisibility;
        private Brush _studentsListViewBackgroundBrush;
        /// <summary>
        /// Pairs a localized button label with the DSP mode it selects; it is filled once in the
        /// constructor.
        /// </summary>
        private List<KeyValuePair<string, ENUM_DSP_MODES>> _dspModes;

        public Team SelectedTeam
        {
            get { return _selectedTeam; }
            set
            {
                // The equality guard skips both the notification and the TeamId write when a
                // binding assigns the team that is already selected.
                if (_selectedTeam != value)
                {
                    _selectedTeam = value;  

                    // A null selection leaves Teacher.TeamId at the previous team's ID.
                    if (_selectedTeam != null)
                        Teacher.TeamId = _selectedTeam.ID;

                    NotifyPropertyChanged("SelectedTeam");
                }
            }
        }

        public int SelectedTeamIndex
        {
            get { return _selectedTeamIndex; }
            set
            {
                // Unlike the other setters, this one has no equality check, so every assignment
                // raises both notifications. The TeamId written below comes from _selectedTeam,
                // not from the new index, so it is whichever team SelectedTeam last received.
                _selectedTeamIndex = value;
                NotifyPropertyChanged("SelectedTeamIndex");
                NotifyPropertyChanged("StudentTerminals");
                if (_selectedTeam != null)
                    Teacher.TeamId = _selectedTeam.ID;
            }
        }

        public GuiStudentTerminalCollection VisibleStudentTerminals
        {
            get { return _visibleStudentTerminals; }
            set
            {
                _visibleStudentTerminals = value;
                NotifyPropertyChanged("VisibleStudentTerminals");
            }
        }

        /// <summary>
        /// Both are set once in the constructor from master terminal slots 0 and 1 and cannot be
        /// changed from outside.
        /// </summary>
        public TeacherTerminal Teacher { get; private set; }
        public LectorTerminal Lector { get; private set; }

        /// <summary>
        /// This passthrough has no setter. Its change notification comes only from
        /// _device_PropertyChanged, which re-raises the device's own EnabledAudioInputs event.
        /// </summary>
        public AudioInputCollection EnabledAudioInputs
        {
            get { return _device.EnabledAudioInputs; }
        }

        public Amplifier Amplifier
        {
            get { return _device.Amplifier; }
        }

        public TerminalCollection MasterTerminals
        {
            get { return _device.MasterTerminals; }
        }

        public TeamWorkModeCollection TeamWorkModes
        {
            get { return _modes; }
        }

        public TeamWorkMode CurrentTeamWorkMode
        {
            get { return _currentTeamWorkMode; }
            set
            {
                // The guard prevents a notification when the same mode is assigned again.
                if (_currentTeamWorkMode != value)
                {
                    _currentTeamWorkMode = value;
                    NotifyPropertyChanged("CurrentTeamWorkMode");
                }
            }
        }

        public Visibility DspModeButtonVisibility
        {
            get { return _dspModeButtonVisibility; }
            set
            {
                if (_dspModeButtonVisibility != value)
                {
                    _dspModeButtonVisibility = value;
                    NotifyPropertyChanged("DspModeButtonVisibility");
                }
            }
        }

        public Visibility ShowDivideIntoPairsButton
        {
            get { return _showDivideIntoPairsButton; }
            set
            {
                if (_showDivideIntoPairsButton != value)
                {
                    _showDivideIntoPairsButton = value;
                    NotifyPropertyChanged("ShowDivideIntoPairsButton");
                }
            }
        }

        public Visibility ShowMoveAllStudentsToThisTeamButton
        {
            get { return _showMoveAllStudentsToThisTeamButton; }
            set
            {
                if (_showMoveAllStudentsToThisTeamButton != value)
                {
                    _showMoveAllStudentsToThisTeamButton = value;
                    NotifyPropertyChanged("ShowMoveAllStudentsToThisTeamButton");
                }
            }
        }

        public Visibility ShowDivideIntoTeamsButton
        {
            get { return _showDivideIntoTeamsButton; }
            set
            {
                if (_showDivideIntoTeamsButton != value)
                {
                    _showDivideIntoTeamsButton = value;
                    NotifyPropertyChanged("ShowDivideIntoTeamsButton");
                }
            }
        }

        public Visibility ShowIndividualConversationButton
        {
            get { return _showIndividualConversationButton; }
            set
            {
                if (_showIndividualConversationButton != value)
                {
                    _showIndividualConversationButton = value;
                    NotifyPropertyChanged("ShowIndividualConversationButton");
                }
            }
        }

        public bool IndividualConversationOn
        {
            get { return _individualConversationOn; }
            set
            {
                if (_individualConversationOn != value)
                {
                    _individualConversationOn = value;
                    NotifyPropertyChanged("IndividualConversationOn");
                }
            }
        }

        public bool AllMicsOn
        {
            get { return _allMicsOn; }
            set
            {
                if (_allMicsOn != value)
                {
                    _allMicsOn = value;
                    NotifyPropertyChanged("AllMicsOn");
                }
            }
        }

        public string ButtonApp1Text
        {
            get { return _buttonApp1Text; }
            set
            {
                if (_buttonApp1Text != value)
                {
                    _buttonApp1Text = value;
                    NotifyPropertyChanged("ButtonApp1Text");
                }
            }
        }

        /// <summary>
        /// Reads and writes the logged user's preferences directly. A set replaces the collection
        /// in the account itself and then notifies the view.
        /// </summary>
        public Configuration.ExternalApplicationCollection ExternalApplications
        {
            get
            {
                return _loggedUser.Preferences.ExternalApplications;
            }

            set
            {
                _loggedUser.Preferences.ExternalApplications = value;
                NotifyPropertyChanged("ExternalApplications");
            }
        }

        /// <summary>
        /// Has no setter. Within this class, the only notification for this property is raised from
        /// UserAccountsManager_PropertyChanged, when the logged user changes.
        /// </summary>
        public Configuration.User.TerminalArrangementCollection TerminalArrangements
        {
            get
            {
                return _loggedUser.Preferences.TerminalArrangements;
            }
        }

        public Brush StudentsListViewBackgroundBrush
        {
            get { return _studentsListViewBackgroundBrush; }
            set
            {
                // Notifies unconditionally, so assigning the same brush again still raises
                // PropertyChanged.
                _studentsListViewBackgroundBrush = value;
                NotifyPropertyChanged("StudentsListViewBackgroundBrush");
            }
        }

        public List<KeyValuePair<string, ENUM_DSP_MODES>> DspModes
        {
            get { return _dspModes; }
            // Unlike most setters here, this one raises no PropertyChanged.
            set
            {
                _dspModes = value;
            }
        }

        public double StudentsListCanvasWidth
        {
            get { return ConstStudentsListCanvasWidth; }
        }
        public double StudentsListCanvasHeight
        {
            get { return ConstStudentsListCanvasHeight; }
        }

        public MainPageViewModel(DeviceSingleton device, UserAccount loggedUser)
        {
            _device = device;
            _loggedUser = loggedUser;

            // The "as" casts yield null instead of throwing if a slot holds a different terminal
            // type. The indexing itself requires MasterTerminals to hold at least two entries.
            Teacher = _device.MasterTerminals[0] as TeacherTerminal;
            Lector = _device.MasterTerminals[1] as LectorTerminal;

            // From here on, every device property change reaches _device_PropertyChanged, and that
            // handler acts only on EnabledAudioInputs.
            _device.PropertyChanged += _device_PropertyChanged;

            // The list order is the display order: disabled, filter, filter with DSP1, filter with
            // DSP2. Labels are looked up once here, so a later language change does not relabel
            // these entries.
            _dspModes = new List<KeyValuePair<string, ENUM_DSP_MODES>>();
            _dspModes.Add(new KeyValuePair<string, ENUM_DSP_MODES>(Localization.Globalization.GetString("Page_MainPage_Popup_DSP_Btn_DSP00_Disabled"), ENUM_DSP_MODES.DSP_MODE_NORMAL));
            _dspModes.Add(new KeyValuePair<string, ENUM_DSP_MODES>(Localization.Globalization.GetString("Page_MainPage_Popup_DSP_Btn_DSP01_Filter"), ENUM_DSP_MODES.DSP_MODE_BANDPASS));
            _dspModes.Add(new KeyValuePair<string, ENUM_DSP_MODES>(Localization.Globalization.GetString("Page_MainPage_Popup_DSP_Btn_DSP02_DSP1"), ENUM_DSP_MODES.DSP_MODE_DSP_NOCHANGE));
            _dspModes.Add(new KeyValuePair<string, ENUM_DSP_MODES>(Localization.Globalization.GetString("Page_MainPage_Popup_DSP_Btn_DSP03_DSP2"), ENUM_DSP_MODES.DSP_MODE_DSP_MUL2));
        }

        void _device_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // All other device property names are ignored.
            if (e.PropertyName.Equals("EnabledAudioInputs"))
            {
                NotifyPropertyChanged("EnabledAudioInputs");

                // When a change in EnabledAudioInputs occurs, the following lines of code ensure that none of the 
                // system terminals will be configured for listening to an unavailable audio input.
                if (SelectedTeam != null)
                    SelectedTeam.SelectedAudioInputCode = ENUM_AUDIO_INPUTS.AUDIO_INPUT1;
                // Input A is used as the fallback for the selected team (when one is selected) and the
                // amplifier, whatever the new set of enabled inputs contains.
                Amplifier.SelectedAudioInputCode = ENUM_AUDIO_INPUTS.AUDIO_INPUT1;
            }
        }

        /// <summary>
        /// Reacts only to a LoggedUser change, by telling the view to re-read TerminalArrangements
        /// from the account.
        /// </summary>
        void UserAccountsManager_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LoggedUser"))
            {
                NotifyPropertyChanged("TerminalArrangements");
            }
        }

        /// <summary>
        /// Lets callers outside this class tell the view that the set of student terminals has
        /// changed; it raises the notification under the name "Teams".
        /// </summary>
        public void StudentTerminalsChanged()
        {
            NotifyPropertyChanged("Teams");
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName would fill in the calling member's name if the argument were omitted,
        /// but every call in this class passes the name explicitly. Reading PropertyChanged into
        /// the condition and the call separately means the handler list is read twice.
        /// </summary>
        protected virtual void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
