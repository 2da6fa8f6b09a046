/*
 * Sends per-terminal volume and headphone mute commands to the device as the user moves sliders or
 * clicks toggles in rows bound to the view model's terminals. Each control's `Tag` holds its
 * terminal ID. The `TERMINAL_ALL` row sends one command and then updates the other listed
 * terminals itself. `_canSend` stays false until the page loads, and is false again while that
 * all-row pushes values to the others.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Jalredex.MPJ6Controller.Gui.Controls.Pages;
using Jalredex.MPJ6Controller.Gui.Pages.Switchers;
using Jalredex.MPJ6Controller.Gui.ViewModels;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using NortaTra;
using Jalredex.MPJ6Controller.Hardware.Terminals;

namespace Jalredex.MPJ6Controller.Gui.Pages
{
    /// <summary>
    /// Interaction logic for TerminalsVolumeControlPage.xaml
    /// </summary>
    public partial class TerminalsVolumeControlPage : Page
    {
        /// <summary>
        /// True only when the parent page is an `InterpretationModePage`; the view model receives
        /// this flag.
        /// </summary>
        private bool _interpretationSystemMode;
        /// <summary>
        /// Slider changes are sent only while this is true. It stays false during the initial
        /// binding and during the all-terminals loop.
        /// </summary>
        private bool _canSend;
        private readonly DeviceSingleton _device;

        private readonly TerminalsVolumeControlPageViewModel _viewModel;

        public TerminalsVolumeControlPage(DeviceSingleton device, Page parentPage)
        {
            _device = device;

            if (parentPage is InterpretationModePage)
            {
                _interpretationSystemMode = true;
            }

            _viewModel = new TerminalsVolumeControlPageViewModel(device, _interpretationSystemMode);
            this.DataContext = _viewModel;

            InitializeComponent();
        }

        /// <summary>
        /// The rows' bindings set each slider before the page is loaded; only later changes are sent.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _canSend = true;
        }

        private void Button_Back_Click(object sender, RoutedEventArgs e)
        {
            PageSwitcher.SwitchBack();
        }

        private void Slider_Volume_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider source = sender as Slider;
            if (source != null && _canSend)
            {
                // `Tag` must hold a boxed `ENUM_TERMINALS`, otherwise the unboxing cast throws.
                ENUM_TERMINALS terminalId = (ENUM_TERMINALS)source.Tag;
                TerminalBase terminal = GetTerminal(terminalId);
                if (terminal == null)
                {
                    // IDs that do not appear among the view model's terminals are ignored.
                    return;
                }

                // The all-row sends a single command for `TERMINAL_ALL`. For example, moving it to
                // 40 sends one command and sets each student, teacher, lector and interpreter
                // terminal to 40 with headphones on. Any slider change those updates raise is not
                // sent again.
                if (terminalId == ENUM_TERMINALS.TERMINAL_ALL)
                {
                    _device.TerminalModuleCommand_SetVolume(terminalId, (int)source.Value);
                    _canSend = false;
                    foreach (TerminalBase listedTerminal in _viewModel.Terminals)
                    {
                        if (listedTerminal is StudentTerminal || listedTerminal is TeacherTerminal || listedTerminal is LectorTerminal || listedTerminal is InterpreterTerminal)
                        {
                            listedTerminal.Volume = (int)source.Value;
                            listedTerminal.HeadphonesOff = false;
                        }
                    }
                    _canSend = true;
                }
                else
                {
                    ENUM_TERMINALS correctedTerminalId = TranslateInterpreterTerminalId(terminalId);
                    _device.TerminalModuleCommand_SetVolume(correctedTerminalId, (int)source.Value);
                    // Moving a single terminal's slider also turns its headphones back on in the
                    // model.
                    terminal.HeadphonesOff = false;
                }

            }
        }

        private ENUM_TERMINALS TranslateInterpreterTerminalId(ENUM_TERMINALS terminalId)
        {
            switch (terminalId)
            {
                case ENUM_TERMINALS.TERMINAL_INTERPRETER3:
                    return ENUM_TERMINALS.TERMINAL_INTERPRETER3;
                case ENUM_TERMINALS.TERMINAL_INTERPRETER4:
                    return ENUM_TERMINALS.TERMINAL_INTERPRETER4;
                case ENUM_TERMINALS.TERMINAL_INTERPRETER1:
                    return ENUM_TERMINALS.TERMINAL_INTERPRETER1;
                case ENUM_TERMINALS.TERMINAL_INTERPRETER2:
                    return ENUM_TERMINALS.TERMINAL_INTERPRETER2;
                default:
                    return terminalId;
            }
        }

        private void ToggleButton_HeadphonesMute_Click(object sender, RoutedEventArgs e)
        {
            ENUM_TERMINALS terminalId = (ENUM_TERMINALS)(sender as ToggleButton).Tag;
            TerminalBase terminal = GetTerminal(terminalId);
            if (terminal == null)
            {
                return;
            }
            // Muting is sent as volume 0, and unmuting resends the stored volume. For example,
            // Volume 25 with `HeadphonesOff` false sends 25.
            int volume = terminal.HeadphonesOff ? 0 : terminal.Volume;
            if (terminalId == ENUM_TERMINALS.TERMINAL_ALL)
            {
                _device.TerminalModuleCommand_SetVolume(terminalId, volume);
                _canSend = false;
                // Every listed terminal of those four kinds takes the all-row's mute state. Only
                // the single `TERMINAL_ALL` command goes to the device.
                foreach (TerminalBase listedTerminal in _viewModel.Terminals)
                {
                    if (listedTerminal is StudentTerminal || listedTerminal is TeacherTerminal || listedTerminal is LectorTerminal || listedTerminal is InterpreterTerminal)
                    {
                        listedTerminal.HeadphonesOff = terminal.HeadphonesOff;
                    }
                }
                _canSend = true;
            }
            else
            {
                // A single terminal's toggle sends nothing before the page has loaded or while an
                // all-row update is running.
                if (_canSend)
                {
                    ENUM_TERMINALS correctedTerminalId = TranslateInterpreterTerminalId(terminalId);
                    _device.TerminalModuleCommand_SetVolume(correctedTerminalId, volume);
                }
            }
        }

        private TerminalBase GetTerminal(ENUM_TERMINALS terminalID)
        {
            // A linear search that returns the first terminal with a matching ID, or null when
            // there is none.
            foreach (var terminal in _viewModel.Terminals)
            {
                if (terminal.ID == terminalID)
                {
                    return terminal;
                }
            }

            return null;
        }
    }
}
