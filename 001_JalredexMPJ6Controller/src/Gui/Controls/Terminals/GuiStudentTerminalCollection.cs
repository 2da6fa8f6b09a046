/*
 * Holds the GUI's student terminals as an observable list with bulk operations that set one flag
 * on every terminal. It also defines a small type that turns a terminal's name and response code
 * into a connection flag and a status brush.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using NortaTra;

namespace Jalredex.MPJ6Controller.Gui.Controls.Terminals
{
    /// <summary>
    /// ResponseBrush uses the green brush for ACK and DATA, the orange one for INVALID_VALUE and
    /// ERROR, and the grey one for NO_RESPONSE and any other value.
    /// </summary>
    class ConnectedTerminalInfo
    {
        Brush _connectedBrush = new SolidColorBrush(Color.FromRgb(0, 160, 0));
        Brush _warningBrush = new SolidColorBrush(Color.FromRgb(255, 128, 0));
        Brush _disconnectedBrush = new SolidColorBrush(Color.FromRgb(224, 224, 224));

        public string Name { get; }
        public bool IsConnected { get; }

        public ENUM_TERMINAL_RESPONSES Response { get; }
        public Brush ResponseBrush
        {
            get
            {
                switch (Response)
                {
                    case ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK: return _connectedBrush;
                    case ENUM_TERMINAL_RESPONSES.TERMINAL_RES_INVALID_VALUE: return _warningBrush;
                    case ENUM_TERMINAL_RESPONSES.TERMINAL_NO_RESPONSE: return _disconnectedBrush;
                    case ENUM_TERMINAL_RESPONSES.TERMINAL_RES_DATA: return _connectedBrush;
                    case ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ERROR: return _warningBrush;
                    default: return _disconnectedBrush;
                }
            }
        }

        public ConnectedTerminalInfo(string name, ENUM_TERMINAL_RESPONSES response)
        {
            Name = name;
            Response = response;
            // IsConnected depends only on ACK; ResponseBrush is worked out from Response on its
            // own.
            IsConnected = (response == ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK);
        }
    }

    public class GuiStudentTerminalCollection : ObservableCollection<GuiStudentTerminal>
    {
        public GuiStudentTerminalCollection() : base()
        {
        }

        public GuiStudentTerminalCollection(IEnumerable<GuiStudentTerminal> oc) : base(oc)
        {
        }

        /// <summary>
        /// Select-all toggle: if every terminal is selected, all are deselected, otherwise all are
        /// selected. With 3 of 4 selected, all 4 end selected; with 4 of 4, none do. On an empty
        /// collection the flag stays true and nothing changes.
        /// </summary>
        public void ToggleIsSelectedInAllTerminals()
        {
            var areAllTerminalsSelected = true;

            // Stops at the first unselected terminal, since one is enough to decide the outcome.
            foreach (var t in this)
                if (!t.IsSelected)
                    { areAllTerminalsSelected = false; break; }

            bool value = !areAllTerminalsSelected;
            foreach (var t in this)
                t.IsSelected = value;
        }

        /// <summary>
        /// Same rule for microphones: any microphone off turns them all on, and all on turns them
        /// all off.
        /// </summary>
        public void ToggleMicOnInAllTerminals()
        {
            var areAllTerminalsMicOn = true;

            foreach (var t in this)
                if (!t.MicOn)
                    { areAllTerminalsMicOn = false; break; }

            bool value = !areAllTerminalsMicOn;
            foreach (var t in this)
                t.MicOn = value;
        }

        /// <summary>
        /// Same rule applied to each terminal's Student.IsPresent, so every terminal is read
        /// through its Student.
        /// </summary>
        public void ToggleStudentIsPresentInAllTerminals()
        {
            var areAllStudentsPresent = true;

            foreach (var t in this)
                if (!t.Student.IsPresent)
                    { areAllStudentsPresent = false; break; }

            var value = !areAllStudentsPresent;
            foreach (var t in this)
                t.Student.IsPresent = value;
        }

        /// <summary>
        /// Unlike the toggles, this sets every microphone off whatever the current state.
        /// </summary>
        public void TurnAllMicsOff()
        {
            foreach (var t in this)
                t.MicOn = false;
        }
    }
}
