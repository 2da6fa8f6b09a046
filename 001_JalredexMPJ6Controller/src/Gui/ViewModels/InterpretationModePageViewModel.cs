using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Modules.LanguageLaboratory;
using NortaTra;

namespace Jalredex.MPJ6Controller.Gui.ViewModels
{
    /// <summary>
    /// The interpretation page's languages (each with the student terminals listening to it), the
    /// two speakers (teacher and lector terminals), the interpreter terminals and the amplifier of the main unit.
    /// </summary>
    public class InterpretationModePageViewModel : INotifyPropertyChanged
    {
        private LanguageCollection _languages;

        public LanguageCollection Languages
        {
            get { return _languages; }
            set
            {
                _languages = value;
                NotifyPropertyChanged("Languages");
            }
        }

        public SwBoardTerminal Speaker1 { get; private set; }
        public SwBoardTerminal Speaker2 { get; private set; }
        public InterpreterTerminal Interpreter1 { get; private set; }
        public InterpreterTerminal Interpreter2 { get; private set; }
        public InterpreterTerminal Interpreter3 { get; private set; }
        public InterpreterTerminal Interpreter4 { get; private set; }
        public Amplifier Amplifier { get; private set; }
        public AudioInputCollection EnabledAudioInputs { get; private set; }

        public InterpretationModePageViewModel(DeviceSingleton device)
        {
            Speaker1 = device.MasterTerminals[0] as SwBoardTerminal;
            Speaker2 = device.MasterTerminals[1] as SwBoardTerminal;
            Interpreter1 = FindInterpreter(device, ENUM_TERMINALS.TERMINAL_INTERPRETER1);
            Interpreter2 = FindInterpreter(device, ENUM_TERMINALS.TERMINAL_INTERPRETER2);
            Interpreter3 = FindInterpreter(device, ENUM_TERMINALS.TERMINAL_INTERPRETER3);
            Interpreter4 = FindInterpreter(device, ENUM_TERMINALS.TERMINAL_INTERPRETER4);
            Amplifier = device.Amplifier;
            EnabledAudioInputs = device.EnabledAudioInputs;
        }

        private static InterpreterTerminal FindInterpreter(DeviceSingleton device, ENUM_TERMINALS id)
        {
            return device.StudentTerminals.OfType<InterpreterTerminal>().FirstOrDefault(t => t.ID == id);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
