/*
 * Stand-in for the MPJ6 main unit (a device): the state it keeps and answers from.
 */
using System;
using System.Collections.Generic;
using NortaTra;
using NortaTra.DeviceCommands;

namespace MainUnit
{
    /// <summary>
    /// One terminal module the stand-in has, at one address.
    /// </summary>
    public class TerminalModule
    {
        public string FirmwareVersion { get; set; } = "2.1.0";
        public byte OddAddress { get; set; }
        public byte EvenAddress { get; set; }

        /// <summary>
        /// Data of the last Set command the module got, by terminal command code (e.g. TERMINAL_CMD_SET_LEDS: B, G, R, mode).
        /// </summary>
        public Dictionary<ENUM_TERMINAL_COMMANDS, byte[]> Settings { get; } = new Dictionary<ENUM_TERMINAL_COMMANDS, byte[]>();
    }

    /// <summary>
    /// The main unit's state. Arrays indexed by terminal are indexed by the ENUM_TERMINALS value.
    /// Lock the object while reading it from another thread than the server's.
    /// </summary>
    public class MainUnitState
    {
        public const int DEFAULT_TERMINALS = 16;
        public const int ADDRESS_COUNT = (int)ENUM_TERMINALS.TERMINAL_MAX_COUNT;

        public string SerialNumber { get; set; } = "MPJ6-000001";
        public string FirmwareVersion { get; set; } = "1.4.2.3";
        public string ProtocolVersion { get; set; } = "1.4.2.3";
        /// <summary>
        /// HCP_BOARDS_TYPES bytes: AIO 1-4, AIO 5-8 and Wi-Fi module installed; tone 1-4 and 5-8 installed.
        /// </summary>
        public byte[] BoardTypes { get; set; } = { 0xE0, 0x60 };
        public uint PowerOnCounter { get; set; } = 1;
        /// <summary>
        /// HCP_OPTIONS bytes: number of terminals; interpretation mode, Wi-Fi, debug, sync serial speed; speaker, OEM; IR, ambience.
        /// </summary>
        public byte[] Options { get; set; }
        public TERMINAL_TYPE TerminalsType { get; set; } = TERMINAL_TYPE.TERMINAL_TYPE_MPJ_SU4;
        public string WifiSsid { get; set; } = "";
        public string WifiPassword { get; set; } = "";
        public string LocalIP { get; set; } = "192.168.1.1";
        public string Gateway { get; set; } = "192.168.1.254";
        public string Netmask { get; set; } = "255.255.255.0";

        /// <summary>
        /// Terminal modules present, by address (student terminals, and the module on the service port at TERMINAL_SERVICE).
        /// </summary>
        public Dictionary<byte, TerminalModule> Terminals { get; } = new Dictionary<byte, TerminalModule>();
        public byte[] HeadphonesGroup { get; } = new byte[ADDRESS_COUNT];
        public byte[] MicrophoneOn { get; } = new byte[ADDRESS_COUNT];
        public byte[] MasterHeadphonesGroup { get; } = new byte[ADDRESS_COUNT];
        public ushort[] MasterMicrophoneGroups { get; } = new ushort[ADDRESS_COUNT];

        public ushort[] AudioInputGroups { get; } = new ushort[AudioInputsConstants.AUDIO_INPUT_COUNT];
        public byte[] AudioOutputGroup { get; } = new byte[2];
        public byte[] AudioInputVolumes { get; } = new byte[AudioInputsConstants.AUDIO_INPUT_COUNT];
        public byte[] AudioInputLevels { get; } = new byte[AudioInputsConstants.AUDIO_INPUT_COUNT];

        public bool AmplifierPowerOn { get; set; }
        /// <summary>
        /// Amplifier input as SetAmplifierInputCommand carries it (input, 0, 0, 0).
        /// </summary>
        public byte[] AmplifierInput { get; set; } = { 0, 0, 0, 0 };
        /// <summary>
        /// Amplifier volume as SetAmplifierVolumeCommand carries it: ch1-2 left, right, ch3-4 left, right, mixing volume, mixing flags.
        /// </summary>
        public byte[] AmplifierVolume { get; set; } = { 12, 12, 12, 12, 12, 0 };
        public byte[] AmplifierTone { get; set; } = new byte[6];

        public byte[] DspModes { get; set; } = new byte[2];
        public byte Outputs { get; set; }
        public byte Screen { get; set; }
        public ushort[] OutputTimeouts { get; } = new ushort[8];

        /// <summary>
        /// Number of CMD_RESET commands received.
        /// </summary>
        public int Resets { get; set; }

        /// <summary>
        /// Number of CMD_INITIALIZE commands (soft resets) received.
        /// </summary>
        public int Initializations { get; set; }

        /// <summary>
        /// Test hook: when set, the next bootloader block is refused (NAK) as if its sum were wrong; then cleared.
        /// </summary>
        public bool RefuseNextBlock { get; set; }

        public MainUnitState(int terminals = DEFAULT_TERMINALS)
        {
            Options = new byte[] { (byte)Math.Max(DeviceConfiguration.MINIMUM_NUM_OF_TERMINALS, terminals), 0x08, 0x00, 0x00 };
            Array.Fill(HeadphonesGroup, (byte)ENUM_GROUPS.GROUP_NONE);
            Array.Fill(MasterHeadphonesGroup, (byte)ENUM_GROUPS.GROUP_NONE);
            Array.Fill(AudioInputVolumes, (byte)AudioInputsConstants.AUDIO_INPUT_VOLUME_DEFAULT);
            Array.Fill(AudioOutputGroup, (byte)ENUM_GROUPS.GROUP_NONE);

            for (int i = 0; i < terminals; i++)
            {
                byte address = (byte)(ENUM_TERMINALS.TERMINAL1 + i);
                byte odd = (byte)(ENUM_TERMINALS.TERMINAL1 + (i & ~1));
                Terminals[address] = new TerminalModule() { OddAddress = odd, EvenAddress = (byte)(odd + 1) };
            }
            Terminals[(byte)ENUM_TERMINALS.TERMINAL_SERVICE] = new TerminalModule()
            {
                OddAddress = (byte)ENUM_TERMINALS.TERMINAL_NONE, EvenAddress = (byte)ENUM_TERMINALS.TERMINAL_NONE
            };
        }
    }
}
