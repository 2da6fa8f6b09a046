using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using NortaTra;
using NortaTra.DeviceCommands;

using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.Controls.Panels;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Gui.Pages;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Gui.Windows;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.Modules.LanguageLaboratory;

namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
    /// <summary>
    /// Interaction logic for MainPage.xaml: the language laboratory. Shows the student terminals
    /// on a canvas, the teams of the current team work mode, the teacher and lector mics, the DSP
    /// mode, the drawers, the amplifier and the timer. Every action goes through the device.
    /// </summary>
    public partial class MainPage : Page
    {
        private const double TerminalSpacingX = 120;
        private const double TerminalSpacingY = 110;
        private const int TerminalsPerRow = 8;

        /// <summary>
        /// The team the teacher and the student of an individual conversation are moved to.
        /// </summary>
        private const ENUM_GROUPS ConsultationGroup = ENUM_GROUPS.GROUP16;

        private readonly DeviceSingleton _device;
        private readonly MainPageViewModel _viewModel;
        private readonly UserAccount _loggedUser;
        private readonly GuiStudentTerminalCollection _studentTerminals = new GuiStudentTerminalCollection();

        private ConsultaionBackup _consultationBackup;
        private GuiStudentTerminal _draggedTerminal;
        private Point _dragOffset;

        public MainPage(DeviceSingleton device, MainPageViewModel viewModel, UserAccount loggedUser)
        {
            _device = device;
            _viewModel = viewModel;
            _loggedUser = loggedUser;

            CreateStudentTerminals();
            _viewModel.VisibleStudentTerminals = _studentTerminals;
            CreateTeamWorkModes();
            DataContext = _viewModel;

            InitializeComponent();

            DrawerControlPanel.AddDrawer(RecordingDrawer);
            DrawerControlPanel.AddDrawer(PlaybackDrawer);
            DrawerControlPanel.AddDrawer(RunApplicationDrawer);
            DrawerControlPanel.ButtonClicked += DrawerControlPanel_ButtonClicked;

            RecordingDrawer.UserPreferences = _loggedUser.Preferences;
            RunApplicationDrawer.ShortcutListView.ItemsSource = _viewModel.ExternalApplications;
            RunApplicationDrawer.AddButtonClicked += RunApplicationDrawer_AddButtonClicked;
            RunApplicationDrawer.EditButtonClicked += RunApplicationDrawer_EditButtonClicked;
            RunApplicationDrawer.DeleteButtonClicked += RunApplicationDrawer_DeleteButtonClicked;
            RunApplicationDrawer.OpenButtonClicked += RunApplicationDrawer_OpenButtonClicked;

            AmplifierControl.comboBox_AmplifierAudioInput.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("EnabledAudioInputs") { Source = _viewModel });
            AmplifierControl.PowerToggleButtonClicked += () => _device.WriteAmplifierPowerOn();
            AmplifierControl.MuteToggleButtonClicked += () => _device.WriteAmplifierMute();
            AmplifierControl.VolumeChanged += () => _device.WriteAmplifierVolume();
            AmplifierControl.AudioInputChanged += () => _device.WriteAmplifierAudioInput();
            AmplifierControl.MixingVolumeChanged += () => _device.WriteAmplifierVolume();
            AmplifierControl.MixingInactiveToggleButtonClicked += () => _device.WriteAmplifierVolume();

            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            _viewModel.CurrentTeamWorkMode = _viewModel.TeamWorkModes[0];
            ComboBox_DspMode.SelectedValue = _device.GetDspMode();
        }

        /// <summary>
        /// Sends a student's mic state to the main unit.
        /// </summary>
        public static void SendMicOnCommand(DeviceSingleton device, GuiStudentTerminal student)
        {
            GuiStudentTerminal.SendMicOnCommand(device, student);
        }

        #region Terminals

        private void CreateStudentTerminals()
        {
            foreach (TerminalBase terminal in _device.StudentTerminals)
            {
                var guiStudentTerminal = new GuiStudentTerminal(terminal, new Student());
                int index = _studentTerminals.Count;
                guiStudentTerminal.Left = (index % TerminalsPerRow) * TerminalSpacingX;
                guiStudentTerminal.Top = (index / TerminalsPerRow) * TerminalSpacingY;
                _studentTerminals.Add(guiStudentTerminal);
            }

            TerminalArrangementCollection arrangements = _viewModel.TerminalArrangements;
            if (arrangements != null && arrangements.Count > 0)
            {
                arrangements.GetPositions(0, _studentTerminals);
            }
        }

        private void StudentMicOn_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is GuiStudentTerminal student)
            {
                GuiStudentTerminal.SetMicOn(student, student.MicOn);
                SendMicOnCommand(_device, student);
            }
        }

        private void StudentTerminal_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as FrameworkElement;
            if (element?.DataContext is GuiStudentTerminal terminal)
            {
                _draggedTerminal = terminal;
                Point position = e.GetPosition(ItemsControl_StudentTerminals);
                _dragOffset = new Point(position.X - terminal.Left, position.Y - terminal.Top);
                element.CaptureMouse();
            }
        }

        private void StudentTerminal_MouseMove(object sender, MouseEventArgs e)
        {
            if (_draggedTerminal != null && e.LeftButton == MouseButtonState.Pressed)
            {
                Point position = e.GetPosition(ItemsControl_StudentTerminals);
                _draggedTerminal.Left = Math.Max(0, position.X - _dragOffset.X);
                _draggedTerminal.Top = Math.Max(0, position.Y - _dragOffset.Y);
            }
        }

        private void StudentTerminal_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _draggedTerminal = null;
            (sender as FrameworkElement)?.ReleaseMouseCapture();
        }

        private void TerminalArrangementApply_Click(object sender, RoutedEventArgs e)
        {
            int index = ListBox_TerminalArrangements.SelectedIndex;
            if (index > -1)
            {
                _viewModel.TerminalArrangements.GetPositions(index, _studentTerminals);
            }
        }

        private void TerminalArrangementSave_Click(object sender, RoutedEventArgs e)
        {
            var arrangements = _viewModel.TerminalArrangements;
            var window = new TextEditWindow(Globalization.GetString("MainPage_SettingDialogTitle"), Globalization.GetString("MainPage_SettingNameLabel"), arrangements.GetNextNumberedName());
            window.ShowDialog();
            if (window.Result == MessageBoxResult.OK && !string.IsNullOrWhiteSpace(window.Text))
            {
                arrangements.AddNew(_studentTerminals, window.Text);
                UserPreferencesWriter.Write(_loggedUser.Preferences);
            }
        }

        private void TerminalArrangementDelete_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.TerminalArrangements.DeleteAt(ListBox_TerminalArrangements.SelectedIndex);
            UserPreferencesWriter.Write(_loggedUser.Preferences);
        }

        private void AttendanceCheck_Click(object sender, RoutedEventArgs e)
        {
            var window = new ManualAttendanceCheckWindow(_studentTerminals);
            window.ShowDialog();
        }

        #endregion

        #region Teacher and lector

        private void TeacherMicOn_Click(object sender, RoutedEventArgs e)
        {
            SendMasterTerminalMic(_viewModel.Teacher);
        }

        private void TeacherMicToAllTeams_Click(object sender, RoutedEventArgs e)
        {
            SendMasterTerminalMic(_viewModel.Teacher);
        }

        private void LectorMicOn_Click(object sender, RoutedEventArgs e)
        {
            SendMasterTerminalMic(_viewModel.Lector);
        }

        private void SendMasterTerminalMic(SwBoardTerminal terminal)
        {
            _device.SetMasterTerminalMicOn(terminal.ID, terminal.MicOn ? terminal.ConnectedToTeams : 0);
        }

        /// <summary>
        /// The teacher listens to and, unless the mic goes to all teams, speaks to the selected team;
        /// the lector listens to and speaks to it.
        /// </summary>
        private void ConnectTeacherToSelectedTeam()
        {
            Team team = _viewModel.SelectedTeam;
            TeacherTerminal teacher = _viewModel.Teacher;
            if (team == null || _consultationBackup != null)
            {
                return;
            }
            teacher.TeamId = team.ID;
            if (!teacher.MicToAllTeams)
            {
                teacher.ConnectedToTeams = Team.TeamIdToTeamMask(team.ID);
            }
            _device.SetMasterTerminalHeadphonesTeam(teacher, true);
            SendMasterTerminalMic(teacher);

            LectorTerminal lector = _viewModel.Lector;
            lector.TeamId = team.ID;
            lector.ConnectedToTeams = Team.TeamIdToTeamMask(team.ID);
            _device.SetMasterTerminalHeadphonesTeam(lector, true);
            SendMasterTerminalMic(lector);
        }

        #endregion

        #region Teams

        private void CreateTeamWorkModes()
        {
            _viewModel.TeamWorkModes.Add(new TeamWorkModeOneTeam(_studentTerminals));
            _viewModel.TeamWorkModes.Add(new TeamWorkModeManyTeams(_studentTerminals));
            _viewModel.TeamWorkModes.Add(new TeamWorkModeIndividual(_studentTerminals));
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedTeam")
            {
                ConnectTeacherToSelectedTeam();
            }
            else if (e.PropertyName == "CurrentTeamWorkMode")
            {
                ActivateCurrentTeamWorkMode();
            }
        }

        private void ActivateCurrentTeamWorkMode()
        {
            TeamWorkMode mode = _viewModel.CurrentTeamWorkMode;
            if (mode == null)
            {
                return;
            }
            EndIndividualConversation();

            mode.Initialize();
            mode.Activate();

            bool manyTeams = mode.Code == TeamWorkModeCodes.ManyTeams;
            _viewModel.ShowDivideIntoPairsButton = manyTeams ? Visibility.Visible : Visibility.Collapsed;
            _viewModel.ShowDivideIntoTeamsButton = manyTeams ? Visibility.Visible : Visibility.Collapsed;
            _viewModel.ShowMoveAllStudentsToThisTeamButton = manyTeams ? Visibility.Visible : Visibility.Collapsed;
            _viewModel.ShowIndividualConversationButton = mode.Code == TeamWorkModeCodes.Individual ? Visibility.Visible : Visibility.Collapsed;

            SendTeamsAudioInputs();
            _viewModel.SelectedTeam = mode.Teams.FirstOrDefault();
            _viewModel.AllMicsOn = false;
        }

        private void DivideIntoPairs_Click(object sender, RoutedEventArgs e)
        {
            (_viewModel.CurrentTeamWorkMode as TeamWorkModeManyTeams)?.DivideIntoTeams(false, 2);
        }

        private void DivideIntoTeams_Click(object sender, RoutedEventArgs e)
        {
            (_viewModel.CurrentTeamWorkMode as TeamWorkModeManyTeams)?.DivideIntoTeams(true);
        }

        private void MoveAllStudentsToThisTeam_Click(object sender, RoutedEventArgs e)
        {
            Team selectedTeam = _viewModel.SelectedTeam;
            TeamWorkMode mode = _viewModel.CurrentTeamWorkMode;
            if (selectedTeam == null || mode == null)
            {
                return;
            }
            foreach (Team team in mode.Teams)
            {
                if (team == selectedTeam)
                {
                    continue;
                }
                foreach (GuiStudentTerminal terminal in team.StudentTerminals.ToList())
                {
                    team.StudentTerminals.Remove(terminal);
                    terminal.Team = selectedTeam;
                    selectedTeam.StudentTerminals.Add(terminal);
                }
            }
            selectedTeam.SortStudents();
            selectedTeam.SetAllHeadphonesToThisTeam();
        }

        private void AllMicsOn_Click(object sender, RoutedEventArgs e)
        {
            TeamWorkMode mode = _viewModel.CurrentTeamWorkMode;
            if (mode == null)
            {
                return;
            }
            Team.SetAllMicsOn(mode.Teams, _viewModel.AllMicsOn);
        }

        private void ComboBox_TeamAudioInput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is Team)
            {
                SendTeamsAudioInputs();
            }
        }

        /// <summary>
        /// Connects each audio input to all the teams of the current mode that have it selected.
        /// </summary>
        private void SendTeamsAudioInputs()
        {
            for (int i = 0; i < AudioInputsConstants.AUDIO_INPUT_COUNT; i++)
            {
                var audioInput = (ENUM_AUDIO_INPUTS)i;
                uint teams = 0;
                foreach (Team team in _viewModel.CurrentTeamWorkMode.Teams.Where(t => t.SelectedAudioInputCode == audioInput))
                {
                    teams |= Team.TeamIdToTeamMask(team.ID);
                }
                _device.ConnectAudioInputToTeams(audioInput, teams);
            }
        }

        private void ComboBox_DspMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_DspMode.SelectedValue is ENUM_DSP_MODES mode)
            {
                _device.SetDspMode(mode);
            }
        }

        #endregion

        #region Individual conversation

        private void IndividualConversation_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.IndividualConversationOn)
            {
                GuiStudentTerminal student = _studentTerminals.FirstOrDefault(t => t.IsSelected);
                if (student == null)
                {
                    _viewModel.IndividualConversationOn = false;
                    MPJ6MessageBox.Show(Globalization.GetString("NotSelected"), Globalization.GetString("Information"));
                    return;
                }
                StartIndividualConversation(student);
            }
            else
            {
                EndIndividualConversation();
            }
        }

        private void StartIndividualConversation(GuiStudentTerminal student)
        {
            TeacherTerminal teacher = _viewModel.Teacher;
            _consultationBackup = new ConsultaionBackup()
            {
                Student = student,
                StudentMicOn = student.MicOn,
                StudentPreviousTeamID = student.Team.ID,
                Teacher = teacher,
                TeacherMicOn = teacher.MicOn,
                TeacherPreviousTeamID = teacher.TeamId,
                TeacherPreviouConnectedToTeams = teacher.ConnectedToTeams,
            };

            _device.SetTerminalHeadphones(student.ID, ConsultationGroup);
            GuiStudentTerminal.SetMicOn(student, true);
            SendMicOnCommand(_device, student);

            teacher.TeamId = ConsultationGroup;
            teacher.ConnectedToTeams = Team.TeamIdToTeamMask(ConsultationGroup);
            teacher.MicOn = true;
            _device.SetMasterTerminalHeadphonesTeam(teacher, true);
            SendMasterTerminalMic(teacher);
        }

        private void EndIndividualConversation()
        {
            ConsultaionBackup backup = _consultationBackup;
            if (backup == null)
            {
                return;
            }
            _consultationBackup = null;
            _viewModel.IndividualConversationOn = false;

            _device.SetTerminalHeadphones(backup.Student.ID, backup.StudentPreviousTeamID);
            GuiStudentTerminal.SetMicOn(backup.Student, backup.StudentMicOn);
            SendMicOnCommand(_device, backup.Student);

            backup.Teacher.TeamId = backup.TeacherPreviousTeamID;
            backup.Teacher.ConnectedToTeams = backup.TeacherPreviouConnectedToTeams;
            backup.Teacher.MicOn = backup.TeacherMicOn;
            _device.SetMasterTerminalHeadphonesTeam(backup.Teacher, true);
            SendMasterTerminalMic(backup.Teacher);
        }

        #endregion

        #region Drawers

        private void DrawerControlPanel_ButtonClicked(DrawerControlPanel.DrawerControlPanelButtons button)
        {
            switch (button)
            {
                case DrawerControlPanel.DrawerControlPanelButtons.Hamburger:
                    DrawerControlPanel.OpenCloseX();
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.AmplifierDrawer:
                    AmplifierPopup.IsOpen = !AmplifierPopup.IsOpen;
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.TerminalArrangementDrawer:
                    TerminalArrangementPopup.IsOpen = !TerminalArrangementPopup.IsOpen;
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.RunApplicationDrawer:
                    DrawerControlPanel.OpenCloseDrawer(RunApplicationDrawer);
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.PlaybackDrawer:
                    DrawerControlPanel.OpenCloseDrawer(PlaybackDrawer);
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.RecordingDrawer:
                    DrawerControlPanel.OpenCloseDrawer(RecordingDrawer);
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.ClassGroupEditSelect:
                    PageSwitcher.Switch(new ClassGroupEditSelectPage(_studentTerminals, _loggedUser.Preferences), this);
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.TerminalVolume:
                    PageSwitcher.Switch(new TerminalsVolumeControlPage(_device, this), this);
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.Settings:
                    PageSwitcher.Switch(new SettingsPage(_device, _loggedUser), this);
                    break;
                case DrawerControlPanel.DrawerControlPanelButtons.Back:
                    EndIndividualConversation();
                    PageSwitcher.SwitchBack();
                    break;
            }
        }

        private void RunApplicationDrawer_AddButtonClicked()
        {
            var window = new MPJ6ShortcutEditWindow();
            if (window.ShowDialog() == true)
            {
                _viewModel.ExternalApplications.Add(new ExternalApplication(window.Label, window.Path));
                UserPreferencesWriter.Write(_loggedUser.Preferences);
            }
        }

        private void RunApplicationDrawer_EditButtonClicked(int index)
        {
            ExternalApplication application = _viewModel.ExternalApplications[index];
            var window = new MPJ6ShortcutEditWindow() { Label = application.Name, Path = application.Path };
            if (window.ShowDialog() == true)
            {
                _viewModel.ExternalApplications[index] = new ExternalApplication(window.Label, window.Path);
                UserPreferencesWriter.Write(_loggedUser.Preferences);
            }
        }

        private void RunApplicationDrawer_DeleteButtonClicked(int index)
        {
            _viewModel.ExternalApplications.RemoveAt(index);
            UserPreferencesWriter.Write(_loggedUser.Preferences);
        }

        private void RunApplicationDrawer_OpenButtonClicked(int index)
        {
            ExternalApplication application = _viewModel.ExternalApplications[index];
            try
            {
                Process.Start(new ProcessStartInfo(application.Path) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                MPJ6MessageBox.Show(ex.Message, Globalization.GetString("Error"));
            }
        }

        #endregion
    }
}
