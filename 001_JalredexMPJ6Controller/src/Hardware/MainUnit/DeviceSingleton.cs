using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using NortaTra;
using NortaTra.DeviceCommands;
using NortaTra.Terminals;
using NortaTra.Terminals.Commands;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
    /// <summary>
    /// The one main unit the program talks to: its link (USB, Wi-Fi or the dummy link of demo mode), its
    /// configuration, terminals, audio inputs and amplifier. Every write goes through the NortaTra commands.
    /// </summary>
    public class DeviceSingleton : INotifyPropertyChanged, IDisposable
    {
        private static readonly DeviceSingleton _instance = new DeviceSingleton();

        private DeviceCommunication _deviceCommunication = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.DummyDeviceCommunication);
        private readonly DeviceConfigurationExtenstion _configuration = new DeviceConfigurationExtenstion();
        private readonly AudioInputCollection _audioInputs = new AudioInputCollection();
        private AudioInputCollection _enabledAudioInputs = new AudioInputCollection();
        private readonly Amplifier _amplifier = new Amplifier();
        private readonly TerminalCollection _masterTerminals = new TerminalCollection();
        private TerminalCollection _studentTerminals = new TerminalCollection();
        private TerminalCommandSender _terminalCommandSender;

        public static DeviceSingleton Instance
        {
            get { return _instance; }
        }

        public event UsbDeviceCommunication.WriteFirmwareProgressChangedHandler WriteFirmwareProgressChanged;
        public event UsbDeviceCommunication.WritingFirmwareFinishedHandler WritingFirmwareFinished;
        public event PropertyChangedEventHandler PropertyChanged;

        private DeviceSingleton()
        {
            _terminalCommandSender = new TerminalCommandSender(_deviceCommunication);

            for (int i = 0; i < AudioInputsConstants.AUDIO_INPUT_COUNT; i++)
            {
                var audioInput = new AudioInput((ENUM_AUDIO_INPUTS)i);
                audioInput.PropertyChanged += AudioInput_PropertyChanged;
                _audioInputs.Add(audioInput);
            }

            _masterTerminals.Add(new TeacherTerminal());
            _masterTerminals.Add(new LectorTerminal());
            CreateStudentTerminals();
        }

        #region Properties
        public bool IsConnected
        {
            get { return _deviceCommunication.IsConnected; }
        }

        public bool IsUsbConnectionActive
        {
            get { return _deviceCommunication is UsbDeviceCommunication && _deviceCommunication.IsConnected; }
        }

        public DeviceConfigurationExtenstion Configuration
        {
            get { return _configuration; }
        }

        public TerminalCommandSender TerminalCommandSender
        {
            get { return _terminalCommandSender; }
        }

        public AudioInputCollection EnabledAudioInputs
        {
            get { return _enabledAudioInputs; }
        }

        public Amplifier Amplifier
        {
            get { return _amplifier; }
        }

        /// <summary>
        /// The teacher terminal (index 0) and the lector terminal (index 1).
        /// </summary>
        public TerminalCollection MasterTerminals
        {
            get { return _masterTerminals; }
        }

        public TerminalCollection StudentTerminals
        {
            get { return _studentTerminals; }
        }

        public string SerialNumber
        {
            get { return _configuration.SerialNumber; }
        }

        public string Version
        {
            get { return _configuration.Version; }
        }

        public string TerminalsTypeText
        {
            get { return _configuration.TerminalsTypeText; }
        }

        public string TerminalFirmwareVersion
        {
            get { return _configuration.TerminalFirmwareVersion; }
        }

        public int NumberOfTerminals
        {
            get { return _configuration.NumberOfTerminals; }
        }

        public ENUM_SIM_INTERPRETATION_MODE SimultanousInterpretationMode
        {
            get { return _configuration.SimultanousInterpretationMode; }
        }
        #endregion

        #region Link
        /// <summary>
        /// Opens the link to the main unit: USB first; else, when Wi-Fi is enabled in the settings, TCP to
        /// NetworkLocalIP; else the dummy link in demo mode. Then reads the configuration and makes the terminals.
        /// </summary>
        public void Init(Settings settings)
        {
            _deviceCommunication.Dispose();
            _deviceCommunication = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.UsbDeviceCommunication);

            if (!_deviceCommunication.IsConnected && settings.IsWiFiEnabled)
            {
                _deviceCommunication.Dispose();
                _deviceCommunication = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.TcpDeviceCommunication, settings.NetworkLocalIP);
            }

            if (_deviceCommunication.IsConnected)
            {
                if (_deviceCommunication is UsbDeviceCommunication usbDeviceCommunication)
                {
                    usbDeviceCommunication.WriteFirmwareProgressChanged += (progress, maximum) => WriteFirmwareProgressChanged?.Invoke(progress, maximum);
                    usbDeviceCommunication.WritingFirmwareFinished += result => WritingFirmwareFinished?.Invoke(result);
                }

                ReadConfiguration();
            }
            else
            {
                _deviceCommunication.Dispose();
                _deviceCommunication = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.DummyDeviceCommunication);
                _configuration.AllowDemoMode(true);
            }

            _terminalCommandSender = new TerminalCommandSender(_deviceCommunication);
            CreateStudentTerminals();
        }

        public void Dispose()
        {
            _deviceCommunication.Dispose();
        }

        public void ReadConfiguration()
        {
            DeviceConfigurationExtenstion.Read(_deviceCommunication, _configuration);
        }

        /// <summary>
        /// Writes the options (number of terminals, interpretation mode, Wi-Fi, debug, sync serial speed, OEM,
        /// infrared and ambience flags) of the given configuration to the main unit.
        /// </summary>
        public void WriteConfiguration(DeviceConfigurationExtenstion configuration)
        {
            byte option1 = (byte)((byte)configuration.SimultaneousInterpretationMode & HardwareConfigOpt1_Masks.SIM_INTERPRETATION_MODE_MASK);
            if (configuration.IsWifiModuleEnabled)
                option1 |= HardwareConfigOpt1_Masks.ENABLE_WIFI_FLAG_MASK;
            if (configuration.IsDebugOnUsart2Enabled)
                option1 |= HardwareConfigOpt1_Masks.ENABLE_DEBUG_ON_USART2_FLAG_MASK;
            option1 |= (byte)(((int)configuration.SyncSerialSpeed << HardwareConfigOpt1_Offsets.SYNC_SERIAL_SPEED_OFFSET) & HardwareConfigOpt1_Masks.SYNC_SERIAL_SPEED_MASK);

            byte option2 = (byte)(((int)configuration.OemId << HardwareConfigOpt2_Offsets.OEM_ID_OFFSET) & HardwareConfigOpt2_Masks.OEM_ID_MASK);
            if (configuration.SpeakerLecture)
                option2 |= HardwareConfigOpt2_Masks.SPEAKER_LECTURE_FLAG_MASK;
            if (configuration.IsOem)
                option2 |= HardwareConfigOpt2_Masks.OEM_FLAG_MASK;

            byte option3 = 0;
            if (configuration.IsInfraredControlEnabled)
                option3 |= HardwareConfigOpt3_Masks.ENABLE_IR_CONTROL_FLAG_MASK;
            if (configuration.AreAmbienceSoundsEnabled)
                option3 |= HardwareConfigOpt3_Masks.ENABLE_AMBIENCE_SOUNDS_FLAG_MASK;

            var options = new byte[] { (byte)configuration.NumberOfTerminals, option1, option2, option3 };
            _deviceCommunication.SendCommand(new SetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS.HCP_OPTIONS, options));
        }

        public UInt64 ReadConnectedTerminals(ref byte[] terminalResponses)
        {
            return _configuration.ReadConnectedTerminals(_deviceCommunication, ref terminalResponses);
        }

        public void WriteWiFiSettings(string ssid, string password)
        {
            if (!_configuration.IsWifiModuleInstalled)
                throw new NotSupportedException("The main unit has no Wi-Fi module.");

            _configuration.SetSsidAndPassword(_deviceCommunication, ssid, password);
        }

        public void WriteNetworkSettings(string ip, string gateway, string netmask)
        {
            if (!_configuration.IsWifiModuleInstalled)
                throw new NotSupportedException("The main unit has no Wi-Fi module.");

            _configuration.SetLocalIP(_deviceCommunication, ip, gateway, netmask);
        }

        /// <summary>
        /// Sets the main unit back to its starting routing.
        /// </summary>
        public void SoftReset()
        {
            _deviceCommunication.SendCommand(new InitalizeCommand());
        }

        /// <summary>
        /// Writes new firmware over USB; progress and end come through WriteFirmwareProgressChanged and WritingFirmwareFinished.
        /// </summary>
        public void WriteFirmware(byte[] binData)
        {
            ((UsbDeviceCommunication)_deviceCommunication).WriteFirmware(binData);
        }
        #endregion

        #region Audio inputs and amplifier
        /// <summary>
        /// Links each audio input setting to its device audio input, copies its values and writes the volumes.
        /// </summary>
        public void SetAudioInputParameters(List<AudioInputSettings> audioInputSettings)
        {
            for (int i = 0; i < audioInputSettings.Count && i < _audioInputs.Count; i++)
            {
                var settings = audioInputSettings[i];
                var audioInput = _audioInputs[i];
                settings.DeviceAudioInput = audioInput;
                audioInput.Name = settings.Name;
                audioInput.IsEnabled = settings.IsEnabled;
                audioInput.Volume = settings.Volume;
            }

            UpdateEnabledAudioInputs();
            WriteAudioInputsVolume();
        }

        public void SetAudioInputVolume(ENUM_AUDIO_INPUTS code, int volume)
        {
            _audioInputs[(int)code].Volume = volume;
            WriteAudioInputsVolume();
        }

        private void WriteAudioInputsVolume()
        {
            var volumeLevels = _audioInputs.Select(a => (byte)(a.Volume * AudioInputsConstants.AUDIO_INPUT_VOLUME_STEP)).ToArray();
            _deviceCommunication.SendCommand(new SetAudioInputsVolumeCommand(volumeLevels));
        }

        private void AudioInput_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsEnabled")
            {
                UpdateEnabledAudioInputs();
            }
        }

        private void UpdateEnabledAudioInputs()
        {
            var enabledAudioInputs = new AudioInputCollection();
            foreach (var audioInput in _audioInputs.Where(a => a.IsEnabled))
            {
                enabledAudioInputs.Add(audioInput);
            }

            _enabledAudioInputs = enabledAudioInputs;
            NotifyPropertyChanged("EnabledAudioInputs");
        }

        public void WriteAmplifierPowerOn()
        {
            _deviceCommunication.SendCommand(new SetAmplifierPowerOnCommand(_amplifier.IsPowerOn));
        }

        public void WriteAmplifierAudioInput()
        {
            _deviceCommunication.SendCommand(new SetAmplifierInputCommand(_amplifier.SelectedAudioInputCode));
        }

        public void WriteAmplifierVolume()
        {
            byte volume = (byte)(_amplifier.IsMuted ? AmplifierVolume.VOLUME_MUTE : _amplifier.Volume * AmplifierVolume.VOLUME_STEP);
            byte mixingVolume = (byte)(_amplifier.MixingVolume * AmplifierVolume.VOLUME_STEP);
            byte mixingFlags = (byte)(_amplifier.IsMixingInactive ? 1 : 0);
            _deviceCommunication.SendCommand(new SetAmplifierVolumeCommand(volume, volume, volume, volume, mixingVolume, mixingFlags));
        }

        /// <summary>
        /// Sends the amplifier volume, or silence while the amplifier is muted.
        /// </summary>
        public void WriteAmplifierMute()
        {
            WriteAmplifierVolume();
        }
        #endregion

        #region Terminals
        /// <summary>
        /// One terminal per seat; in simultaneous interpretation mode the interpreters' seats hold interpreter terminals,
        /// also where the unit has fewer seats (demo mode).
        /// </summary>
        private void CreateStudentTerminals()
        {
            var interpreters = new List<ENUM_TERMINALS>();
            if (SimultanousInterpretationMode == ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930 || SimultanousInterpretationMode == ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730)
            {
                interpreters.Add(ENUM_TERMINALS.TERMINAL_INTERPRETER1);
                interpreters.Add(ENUM_TERMINALS.TERMINAL_INTERPRETER2);
            }
            if (SimultanousInterpretationMode == ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730)
            {
                interpreters.Add(ENUM_TERMINALS.TERMINAL_INTERPRETER3);
                interpreters.Add(ENUM_TERMINALS.TERMINAL_INTERPRETER4);
            }

            var studentTerminals = new TerminalCollection();
            for (int number = 1; number <= NumberOfTerminals; number++)
            {
                var id = ENUM_TERMINALS.TERMINAL1 + (number - 1);
                if (interpreters.Contains(id))
                    studentTerminals.Add(new InterpreterTerminal(id, number));
                else
                    studentTerminals.Add(new StudentTerminal(id, number));
            }
            foreach (var id in interpreters.Where(i => !studentTerminals.Any(t => t.ID == i)))
            {
                studentTerminals.Add(new InterpreterTerminal(id, id - ENUM_TERMINALS.TERMINAL1 + 1));
            }

            _studentTerminals = studentTerminals;
        }

        public void SetTerminalHeadphones(ENUM_TERMINALS terminal, ENUM_GROUPS group)
        {
            _deviceCommunication.SendCommand(new ConnectHeadphonesToGroupCommand(terminal, (int)group));
        }

        public void SetTerminalMicOn(ENUM_TERMINALS terminal, bool micOn)
        {
            _deviceCommunication.SendCommand(new ConnectMicrophoneToGroupCommand(terminal, micOn));
        }

        /// <summary>
        /// Connects a master terminal's microphone to the teams whose bits are set (0 = mic off).
        /// </summary>
        public void SetMasterTerminalMicOn(ENUM_TERMINALS terminal, uint teams)
        {
            _deviceCommunication.SendCommand(new ConnectMasterMicrophoneToGroupsCommand(terminal, teams));
        }

        /// <summary>
        /// Connects a terminal's headphones to its team: as a master terminal (teacher, lector) or as a
        /// terminal on a student line (an interpreter).
        /// </summary>
        public void SetMasterTerminalHeadphonesTeam(SwBoardTerminal terminal, bool isMasterTerminal)
        {
            if (isMasterTerminal)
                _deviceCommunication.SendCommand(new ConnectMasterHeadphonesToGroupCommand(terminal.ID, terminal.TeamId));
            else
                SetTerminalHeadphones(terminal.ID, terminal.TeamId);
        }

        /// <summary>
        /// Connects an audio input to the teams whose bits are set.
        /// </summary>
        public void ConnectAudioInputToTeams(ENUM_AUDIO_INPUTS audioInput, uint teams)
        {
            _deviceCommunication.SendCommand(new ConnectAudioInputToGroupsCommand(audioInput, teams));
        }

        /// <summary>
        /// Sets the DSP mode of both channels.
        /// </summary>
        public void SetDspMode(ENUM_DSP_MODES mode)
        {
            _deviceCommunication.SendCommand(new SetDspModeCommand(mode, mode));
        }

        /// <summary>
        /// Reads the DSP mode of the first channel.
        /// </summary>
        public ENUM_DSP_MODES GetDspMode()
        {
            _deviceCommunication.SendCommand(new GetDspModeCommand());
            DeviceResponse response = _deviceCommunication.Response;
            return response.Is(ENUM_RESPONSES.RESPONSE_DATA) ? (ENUM_DSP_MODES)response.Data[0] : ENUM_DSP_MODES.DSP_MODE_NORMAL;
        }

        public DeviceResponse TerminalModuleCommand_SetVolume(ENUM_TERMINALS terminal, int volume)
        {
            return _terminalCommandSender.SendCommand(terminal, new SetHeadphonesVolumeTerminalModuleCommand(volume));
        }

        public DeviceResponse TerminalModuleCommand_SetLeds(ENUM_TERMINALS terminal, TerminalLedColorMode ledColorMode)
        {
            return _terminalCommandSender.SendCommand(terminal, new SetLedsTerminalModuleCommand(ledColorMode));
        }

        public DeviceResponse TerminalModuleCommand_SetIndividualMode(ENUM_TERMINALS terminal, ENUM_MODES mode)
        {
            return _terminalCommandSender.SendCommand(terminal, new SetIndividualModeTerminalModuleCommand(mode));
        }
        #endregion

        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
