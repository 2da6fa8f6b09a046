/*
 * Builds a single flat list of terminals for the volume screen and chooses its members once, in
 * the constructor, from the mode flag. Both variants list the master terminals first, then
 * terminals from the device's student list, then a newly created SW_BOARD_TERMINAL_ALL entry last.
 * The interpretation-system variant keeps only StudentTerminal instances from the student list.
 * The list is built fresh, not updated, and Terminals never raises a change notification.
 */
using System.ComponentModel;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Modules.LanguageLaboratory;
using System.Runtime.CompilerServices;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    public class TerminalsVolumeControlPageViewModel : INotifyPropertyChanged
    {
        private TerminalCollection _terminals;

        public TerminalCollection Terminals
        {
            get
            {
                return _terminals;
            }
        }

        /// <summary>
        /// Exactly one builder runs, so _terminals is set before the constructor returns.
        /// </summary>
        public TerminalsVolumeControlPageViewModel(DeviceSingleton device, bool interpretationSystemMode)
        {
            if (interpretationSystemMode)
            {
                CreateInterpretationSystemModeTerminals(device);
            }
            else
            {
                CreateLanguageLaboratoryModeTerminals(device);
            }
        }

        private void CreateLanguageLaboratoryModeTerminals(DeviceSingleton device)
        {
            _terminals = new TerminalCollection();

            // The foreach casts each master terminal to SwBoardTerminal, so any master terminal of
            // another type throws InvalidCastException here.
            foreach (SwBoardTerminal terminal in device.MasterTerminals)
            {
                _terminals.Add(terminal);
            }

            foreach (TerminalBase terminal in device.StudentTerminals)
            {
                _terminals.Add(terminal);
            }

            // This entry is created here rather than taken from the device, and it is always
            // appended last in both modes.
            _terminals.Add(new SwBoardTerminal(NortaTra.ENUM_TERMINALS.TERMINAL_ALL, 100));
        }

        /// <summary>
        /// This method is public and replaces _terminals without raising PropertyChanged, so a view
        /// bound to the old list keeps showing it.
        /// </summary>
        public void CreateInterpretationSystemModeTerminals(DeviceSingleton device)
        {
            _terminals = new TerminalCollection();

            foreach (SwBoardTerminal terminal in device.MasterTerminals)
            {
                _terminals.Add(terminal);
            }

            foreach (TerminalBase terminal in device.StudentTerminals)
            {
                // In this mode, TerminalBase entries that are not StudentTerminal are left out.
                if (terminal is StudentTerminal)
                {
                    _terminals.Add(terminal);
                }                
            }

            _terminals.Add(new SwBoardTerminal(NortaTra.ENUM_TERMINALS.TERMINAL_ALL, 100));
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        
        #endregion
    }
}
