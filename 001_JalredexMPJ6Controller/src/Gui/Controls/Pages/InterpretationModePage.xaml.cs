/*
 * Sets up the device's simultaneous interpretation mode and lets the operator route student
 * headphones to languages by drag and drop. The constructor builds an original language plus two
 * or four interpreter languages, depending on the device mode. It wraps each student terminal in a
 * GUI object, turns every student microphone off and puts every student on the original language.
 * On load, the speaker and interpreter microphones are switched on. Dragging between language list
 * views shares `_dragListView`, `_dropListView` and `_draggedStudentsTerminals` between the
 * mouse-move, drag-over and drop handlers. The drop handler moves terminals between collections
 * and sends the new headphone routing to the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using Jalredex.MPJ6Controller.Data.Databases.UserAccounts;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Gui.Pages;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Localization;
using Language = Jalredex.MPJ6Controller.Modules.LanguageLaboratory.Language;
using LanguageCollection = Jalredex.MPJ6Controller.Modules.LanguageLaboratory.LanguageCollection;
using MessageBox = Jalredex.MPJ6Controller.Gui.MessageBoxes.MPJ6MessageBox;
using InterpretationModePageSettings = Jalredex.MPJ6Controller.Properties.InterpretationModePage;

namespace Jalredex.MPJ6Controller.Gui.Controls.Pages
{
    /// <summary>
    ///     Interakční logika pro InterpretationModePage.xaml
    /// </summary>
    public partial class InterpretationModePage : Page
    {
        /// <summary>
        /// All hardware commands from this page go through this device object, which is the one
        /// passed to the constructor.
        /// </summary>
        private readonly DeviceSingleton _device;
        private readonly InterpretationModePageViewModel _viewModel;
        private readonly UserAccount _loggedUser;

        /// <summary>
        /// Pointer position in window coordinates, because `GetPosition(null)` is used. It is
        /// stored on mouse down and compared in `ListStudents_MouseMove` to decide whether the
        /// movement is a drag.
        /// </summary>
        private Point dragStartPoint;
        /// <summary>
        /// List view the current drag started from. The drop handler compares it with
        /// `_dropListView` and takes its `ItemsSource` as the collection to remove terminals from.
        /// </summary>
        private ListView _dragListView;
        /// <summary>
        /// Cleared when a drag starts, then set by `DragOver` and `Drop` to the list view under the
        /// pointer.
        /// </summary>
        private ListView _dropListView;
        private GuiStudentTerminalCollection _studentTerminals;
        /// <summary>
        /// One list instance reused for every drag. It is cleared and refilled at drag start and
        /// passed as the drag data.
        /// </summary>
        private List<GuiStudentTerminal> _draggedStudentsTerminals = new List<GuiStudentTerminal>();
        /// <summary>
        /// Index 0 is the original language and indexes 1 to 4 are the interpreters. These indexes
        /// match the `LanguageNames` settings entries that are read in `InitLanguages` and written
        /// back when the language popup closes.
        /// </summary>
        private LanguageCollection _languages = new LanguageCollection();

        /// <summary>
        /// The call order matters. `InitLanguages` uses grid columns created by
        /// `InitializeComponent`. `TurnOffAllMics` needs the terminals from `CreateTerminals`.
        /// `AssignAllStudentTerminalsToLanguage` needs `_languages[0]` to exist.
        /// </summary>
        public InterpretationModePage(DeviceSingleton device, UserAccount loggedUser)
        {
            _device = device;
            _loggedUser = loggedUser;
            _viewModel = new InterpretationModePageViewModel(device);
            // The data context is assigned before `InitializeComponent`, so the XAML bindings find
            // the view model as soon as they are created.
            DataContext = _viewModel;

            InitializeComponent();
            InitLanguages();
            CreateTerminals();
            TurnOffAllMics(_studentTerminals);
            InitTerminalNames(device);
            // Every student starts on the original language, which is always at index 0.
            AssignAllStudentTerminalsToLanguage(_languages[0]);
            HideUnusedElements();
        }

        /// <summary>
        /// Collapses the settings button, so its click handler can only run if the button is made
        /// visible again.
        /// </summary>
        private void HideUnusedElements()
        {
            Button_Settings.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears `MicOn` on each GUI terminal and then sends that state through
        /// `MainPage.SendMicOnCommand`, so the device matches what the page shows.
        /// </summary>
        private void TurnOffAllMics(GuiStudentTerminalCollection terminals)
        {
            foreach (var studentTerminal in terminals)
            {
                studentTerminal.MicOn = false;
                MainPage.SendMicOnCommand(_device, studentTerminal);
            }
        }

        /// <summary>
        /// Works on the device's own terminal objects, not the GUI wrappers, and gives each one the
        /// name that `TerminalBase.GetNameById` returns.
        /// </summary>
        private void InitTerminalNames(DeviceSingleton device)
        {
            foreach (var studentTerminal in device.StudentTerminals)
            {
                studentTerminal.Name = TerminalBase.GetNameById(studentTerminal);
            }
        }

        /// <summary>
        /// Runs each time WPF raises `Loaded` for this page, so the speaker and interpreter
        /// microphone setup is sent again on every load.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            InitDeviceToSimultanousTranslationMode();
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher.SwitchBack();
        }

        private void Button_Settings_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher.Switch(new SettingsPage(_device, _loggedUser), this);
        }

        private void Button_Volume_Click(object sender, RoutedEventArgs e)
        {
            // This page is passed to the volume page so that page can refer back to it.
            PageSwitcher.Switch(new TerminalsVolumeControlPage(_device, this), this);
        }

        /// <summary>
        /// Both `STM_2LANG_2930` and `STM_4LANG_2730` get interpreters 1 and 2, and only
        /// `STM_4LANG_2730` also gets interpreters 3 and 4. Any other mode leaves just the original
        /// language. Display names come from the localized strings and the stored names from
        /// `LanguageNames[i]`.
        /// </summary>
        private void InitLanguages()
        {
            var original = new Language(NortaTra.ENUM_GROUPS.GROUP1, Globalization.GetString("Original"), InterpretationModePageSettings.Default.LanguageNames[0]);
            _languages.Add(original);
            if (_device.SimultanousInterpretationMode == NortaTra.ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930 || 
                _device.SimultanousInterpretationMode == NortaTra.ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730)
            {
                var interpreter1 = new Language(NortaTra.ENUM_GROUPS.GROUP2, Globalization.GetString("Interpreter") + " 1", InterpretationModePageSettings.Default.LanguageNames[1]);
                _languages.Add(interpreter1);
                interpreter1.StudentTerminals = new GuiStudentTerminalCollection();

                var interpreter2 = new Language(NortaTra.ENUM_GROUPS.GROUP3, Globalization.GetString("Interpreter") + " 2", InterpretationModePageSettings.Default.LanguageNames[2]);
                _languages.Add(interpreter2);
                interpreter2.StudentTerminals = new GuiStudentTerminalCollection();
            }

            if (_device.SimultanousInterpretationMode == NortaTra.ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730)
            {
                var interpreter3 = new Language(NortaTra.ENUM_GROUPS.GROUP4, Globalization.GetString("Interpreter") + " 3", InterpretationModePageSettings.Default.LanguageNames[3]);
                _languages.Add(interpreter3);
                interpreter3.StudentTerminals = new GuiStudentTerminalCollection();

                var interpreter4 = new Language(NortaTra.ENUM_GROUPS.GROUP5, Globalization.GetString("Interpreter") + " 4", InterpretationModePageSettings.Default.LanguageNames[4]);
                _languages.Add(interpreter4);
                interpreter4.StudentTerminals = new GuiStudentTerminalCollection();
            }
            else
            {
                // Any mode other than `STM_4LANG_2730` hides the third and fourth language columns
                // by giving them zero width. The first two interpreter columns stay visible even
                // when no interpreters were added.
                LanguagesGrid_Column3.Width = new GridLength(0);
                LanguagesGrid_Column4.Width = new GridLength(0);
            }

            // The view model receives this same collection instance, so later changes to
            // `_languages` are seen through it.
            _viewModel.Languages = _languages;
        }

        /// <summary>
        /// Only entries of type `StudentTerminal` are wrapped, and each is paired with a new
        /// `Student`. Other terminal types in `device.StudentTerminals` are skipped.
        /// </summary>
        private void CreateTerminals()
        {
            _studentTerminals = new GuiStudentTerminalCollection();
            foreach (TerminalBase terminal in _device.StudentTerminals)
            {
                if (terminal is StudentTerminal)
                {
                    var guiStudentTerminal = new GuiStudentTerminal(terminal, new Student());
                    _studentTerminals.Add(guiStudentTerminal);
                }
            }
        }

        /// <summary>
        /// For each terminal, it adds the terminal to the language's list and tells the device to
        /// route that terminal's headphones to `language.ID`.
        /// </summary>
        private void AssignAllStudentTerminalsToLanguage(Language language)
        {
            foreach (var terminal in _studentTerminals)
            {
                language.StudentTerminals.Add(terminal);
                _device.SetTerminalHeadphones(terminal.ID, language.ID);
            }
        }

        /// <summary>
        /// Both speakers get `ConnectedToTeams` 1 with `true` for headphones. Interpreters get 2,
        /// 4, 8 and 16 in turn with `false`. Every terminal here gets `TeamId` `GROUP1`, and the
        /// `ConnectedToTeams` value is what `SetMasterTerminalMicOn` receives.
        /// </summary>
        private void InitDeviceToSimultanousTranslationMode()
        {
            var speaker1 = _viewModel.Speaker1;
            speaker1.MicOn = true;
            speaker1.ConnectedToTeams = 1u;
            speaker1.TeamId = NortaTra.ENUM_GROUPS.GROUP1;
            _device.SetMasterTerminalMicOn(speaker1.ID, speaker1.ConnectedToTeams);
            _device.SetMasterTerminalHeadphonesTeam(speaker1, true);
            var speaker2 = _viewModel.Speaker2;
            speaker2.MicOn = true;
            speaker2.ConnectedToTeams = 1u;
            speaker2.TeamId = NortaTra.ENUM_GROUPS.GROUP1;
            _device.SetMasterTerminalMicOn(speaker2.ID, speaker2.ConnectedToTeams);
            _device.SetMasterTerminalHeadphonesTeam(speaker2, true);
            
            // Uses the same mode tests as `InitLanguages`, so the number of interpreters switched
            // on matches the number of interpreter languages created.
            if (_device.SimultanousInterpretationMode == NortaTra.ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930 ||
                _device.SimultanousInterpretationMode == NortaTra.ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730)
            {
                var interpreter1 = _viewModel.Interpreter1;
                interpreter1.MicOn = true;
                interpreter1.ConnectedToTeams = 2u;

                interpreter1.TeamId = NortaTra.ENUM_GROUPS.GROUP1;
                _device.SetMasterTerminalMicOn(interpreter1.ID, interpreter1.ConnectedToTeams);
                _device.SetMasterTerminalHeadphonesTeam(interpreter1, false);

                var interpreter2 = _viewModel.Interpreter2;
                interpreter2.MicOn = true;
                interpreter2.ConnectedToTeams = 4u;

                interpreter2.TeamId = NortaTra.ENUM_GROUPS.GROUP1;
                _device.SetMasterTerminalMicOn(interpreter2.ID, interpreter2.ConnectedToTeams);
                _device.SetMasterTerminalHeadphonesTeam(interpreter2, false);
            }

            if (_device.SimultanousInterpretationMode == NortaTra.ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730)
            {
                var interpreter3 = _viewModel.Interpreter3;
                interpreter3.MicOn = true;
                interpreter3.ConnectedToTeams = 8u;

                interpreter3.TeamId = NortaTra.ENUM_GROUPS.GROUP1;
                _device.SetMasterTerminalMicOn(interpreter3.ID, interpreter3.ConnectedToTeams);
               _device.SetMasterTerminalHeadphonesTeam(interpreter3, false);

                var interpreter4 = _viewModel.Interpreter4;
                interpreter4.MicOn = true;
                interpreter4.ConnectedToTeams = 16u;

                interpreter4.TeamId = NortaTra.ENUM_GROUPS.GROUP1;
                _device.SetMasterTerminalMicOn(interpreter4.ID, interpreter4.ConnectedToTeams);
                _device.SetMasterTerminalHeadphonesTeam(interpreter4, false);
            }
        }

        /// <summary>
        /// Each DSP button sends one fixed mode to the device and keeps no state on the page.
        /// </summary>
        private void Button_DspMode_Normal_Click(object sender, RoutedEventArgs e)
        {
            _device.SetDspMode(NortaTra.DeviceCommands.ENUM_DSP_MODES.DSP_MODE_NORMAL);
        }

        private void Button_DspMode_Filter_Click(object sender, RoutedEventArgs e)
        {
            _device.SetDspMode(NortaTra.DeviceCommands.ENUM_DSP_MODES.DSP_MODE_BANDPASS);
        }

        private void Button_DspMode_DSP1_Click(object sender, RoutedEventArgs e)
        {
            _device.SetDspMode(NortaTra.DeviceCommands.ENUM_DSP_MODES.DSP_MODE_DSP_NOCHANGE);
        }

        private void Button_DspMode_DSP2_Click(object sender, RoutedEventArgs e)
        {
            _device.SetDspMode(NortaTra.DeviceCommands.ENUM_DSP_MODES.DSP_MODE_DSP_MUL2);
        }

        private void ListStudents_MicButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Not implemented", "", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
        }

        private void comboBox_SelectedTeamAudioInput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MessageBox.Show("Not implemented", "", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
        }

        private void listView_Teams_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MessageBox.Show("Not implemented", "", MPJ6MessageBoxButtons.OK, MPJ6MessageBoxIcon.None);
        }

        private void ListStudents_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            dragStartPoint = e.GetPosition(null);
        }

        /// <summary>
        /// A drag starts only while the left button is held and the pointer has moved farther than
        /// the system minimum drag distance on either axis. For example, with a minimum of 4, a
        /// 3-pixel horizontal move does nothing, but a 5-pixel move starts the drag.
        /// </summary>
        private void ListStudents_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            var diff = dragStartPoint - mousePos;

            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Walks from the sender to its `ListViewItem` container and then to the owning
                    // `ListView`. If no list view is found, nothing is dragged.
                    var listViewItem = (ItemsControl.ContainerFromElement(null, sender as DependencyObject) as ListViewItem);
                    var listView =
                    ItemsControl.ItemsControlFromItemContainer(listViewItem) as ListView;
                    if (listView == null) return;

                    // Selects the item under the pointer so it is included even if it was not
                    // selected before. All selected items of that list are then collected as the
                    // dragged set.
                    listViewItem.IsSelected = true;
                    _dragListView = listView;
                    // Resetting the drop target prevents a target left over from an earlier drag
                    // from being used.
                    _dropListView = null;
                    _draggedStudentsTerminals.Clear();
                    foreach (var studentTerminal in listView.SelectedItems)
                    {
                        _draggedStudentsTerminals.Add((GuiStudentTerminal)studentTerminal);
                    }
                    // WPF's `DoDragDrop` blocks until the drag ends, so the drop handler runs
                    // before this call returns.
                    DragDrop.DoDragDrop(listView, _draggedStudentsTerminals, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Records the list view under the pointer as the current drop target.
        /// </summary>
        private void listView_Teams_DragOver(object sender, System.Windows.DragEventArgs e)
        {
            var listView = sender as System.Windows.Controls.ListView;

            var hitTestResult = VisualTreeHelper.HitTest(listView, e.GetPosition(listView));
            var targetItem = hitTestResult.VisualHit;
            while (targetItem != null)
            {
                if (targetItem is ListViewItem)
                {
                    break;
                }
                else
                    targetItem = VisualTreeHelper.GetParent(targetItem);
            }

            _dropListView = listView;
        }
        private void listView_Teams_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // Abort if drop list is the same as drag list.
            _dropListView = sender as ListView;
            if (_dragListView == null || _dropListView == null || _dragListView.Equals(_dropListView)) return;

            // Remove the drag source from dragListView items
            var dragListViewItems = (GuiStudentTerminalCollection)_dragListView.ItemsSource;
            var dropListViewItems = (GuiStudentTerminalCollection)_dropListView.ItemsSource;
            // The drop list's `DataContext` must be a `Language`. Otherwise no terminal is moved
            // and no device command is sent.
            var language = _dropListView.DataContext as Language;
            if (language != null)
            {
                foreach (var selectedStudentTerminal in _draggedStudentsTerminals)
                {
                    // Terminals are matched by `Number` rather than by reference, and the index is
                    // looked up again for each terminal because each removal shifts positions.
                    // Example: dragging 3 and 5 from [1, 3, 5] finds 3 at index 1 and leaves [1,
                    // 5]. Then 5 is found at index 1.
                    var indexToDelete = dragListViewItems.ToList().FindIndex(s => s.Number == selectedStudentTerminal.Number);
                    if (indexToDelete > -1)
                    {
                        // Each moved terminal is added to the target, removed from the source,
                        // deselected, and its headphones are routed to the new language.
                        dropListViewItems.Add(selectedStudentTerminal);
                        dragListViewItems.RemoveAt(indexToDelete);

                        selectedStudentTerminal.IsSelected = false;
                        _device.SetTerminalHeadphones(selectedStudentTerminal.ID, language.ID);
                    }
                }
                // Only the target language is re-sorted. Removals do not change the order of the
                // source list.
                language.SortTerminals();
            }
        }

        private void Speaker1_MicOn_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SetSpeakerMic(_viewModel.Speaker1);
        }

        private void Speaker2_MicOn_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SetSpeakerMic(_viewModel.Speaker2);
        }

        /// <summary>
        /// Sends the terminal's `ConnectedToTeams` value when `MicOn` is true, and 0 when it is
        /// false.
        /// </summary>
        private void SetSpeakerMic(SwBoardTerminal terminal)
        {
            if (terminal.MicOn)
            {
                _device.SetMasterTerminalMicOn(terminal.ID, terminal.ConnectedToTeams);
            }
            else
            {
                _device.SetMasterTerminalMicOn(terminal.ID, 0);
            }
        }

        private void Button_ShowAmplifierPopup_Click(object sender, RoutedEventArgs e)
        {
            amplifierPopup.IsOpen = true;
        }

        private void Button_AmplifierOn_Click(object sender, RoutedEventArgs e)
        {
            _device.WriteAmplifierPowerOn();
        }

        /// <summary>
        /// Only acts when the combo box's data context is an `Amplifier`. It resets the volume to
        /// `VOLUME_DEFAULT` before writing the new audio input.
        /// </summary>
        private void comboBox_AmplifierAudioInput_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var context = ((ComboBox)sender).DataContext as Amplifier;
            if (context != null)
            {
                context.Volume = NortaTra.DeviceCommands.AmplifierVolume.VOLUME_DEFAULT;
                _device.WriteAmplifierAudioInput();
            }
        }

        /// <summary>
        /// The cast truncates the slider value, so 7.9 becomes volume 7. Moving the slider also
        /// clears `IsMuted` before the volume is written.
        /// </summary>
        private void slider_AmplifierVolume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var context = ((Slider) sender).DataContext as Amplifier;
            if (context != null)
            {
                context.Volume = (int)e.NewValue;
                context.IsMuted = false;
                _device.WriteAmplifierVolume();
            }
        }

        /// <summary>
        /// Writes the mute state only when the button's data context is an `Amplifier`. `IsMuted`
        /// is not changed here.
        /// </summary>
        private void ToggleButton_AmplifierMute_Click(object sender, RoutedEventArgs e)
        {
            var amplifier = ((ToggleButton) sender).DataContext as Amplifier;
            if (amplifier != null)
            {
                _device.WriteAmplifierMute();
            }
        }

        private void Button_LanguageSettings_Click(object sender, RoutedEventArgs e)
        {
            languageSettingsPopup.IsOpen = true;
        }

        /// <summary>
        /// Copies each language's current name back into `LanguageNames` by index and persists the
        /// settings. Two interpreters write entries 0 to 2, and four interpreters write entries 0
        /// to 4.
        /// </summary>
        private void languageSettingsPopup_Closed(object sender, EventArgs e)
        {
            for (int i = 0; i < _languages.Count; i++)
            {
                InterpretationModePageSettings.Default.LanguageNames[i] = _languages[i].Name;
            }
            InterpretationModePageSettings.Default.Save();
        }

        private void Interpreter1_MicOn_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SetInterpreterMic(_viewModel.Interpreter1);
        }

        private void Interpreter2_MicOn_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SetInterpreterMic(_viewModel.Interpreter2);
        }

        private void Interpreter3_MicOn_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SetInterpreterMic(_viewModel.Interpreter3);
        }

        private void Interpreter4_MicOn_ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            SetInterpreterMic(_viewModel.Interpreter4);
        }

        /// <summary>
        /// Same logic as `SetSpeakerMic`: `ConnectedToTeams` is sent when the microphone is on, and
        /// 0 when it is off.
        /// </summary>
        private void SetInterpreterMic(SwBoardTerminal terminal)
        {
            if (terminal.MicOn)
            {
                _device.SetMasterTerminalMicOn(terminal.ID, terminal.ConnectedToTeams);
            }
            else
            {
                _device.SetMasterTerminalMicOn(terminal.ID, 0);
            }
        }
    }
}
