/*
 * Frames a command code and its payload into a byte packet laid out as start byte, length,
 * command, payload, end byte. Subclasses pick the command and build the payload in their
 * constructor, and ToPacket produces the bytes to send. The remaining classes hold bit constants
 * for hardware configuration bytes: board-type flags, plus offset and mask pairs that locate
 * fields inside the option bytes.
 */
namespace NortaTra
{
    public class DeviceCommand
    {
        public const byte PACKET_START = 0x02;
        public const byte PACKET_END = 0x03;
        private const byte NO_PARAMETER = 0xFF;

        public enum ENUM_COMMANDS
        {
            CMD_RESET = 0x33,
            CMD_TERMINAL_SET = 0x34,
            CMD_TERMINAL_GET = 0x35,
            CMD_AUDIO_SET = 0x36,
            CMD_AUDIO_GET = 0x37,
            CMD_AMPLIFIER_SET = 0x38,
            CMD_AMPLIFIER_GET = 0x39,
            CMD_CONFIGURATION_SET = 0x3A,
            CMD_CONFIGURATION_GET = 0x3B,
            CMD_PROJECTOR_SET = 0x3C,
            CMD_PROJECTOR_GET = 0x3D,
            CMD_PROJECTOR_SEND_CMD = 0x3E,
            CMD_OUTPUTS_SET = 0x3F,
            CMD_OUTPUTS_GET = 0x40,
            CMD_DSP_SET = 0x41,
            CMD_DSP_GET = 0x42,
            CMD_STATUS_GET = 0x43,
            CMD_TERMINAL_MODULE_COMMAND = 0x44,
            CMD_INITIALIZE = 0x45
        }

        /// <summary>
        /// Holds the caller's list by reference, not a copy, so changes made to that list after
        /// construction appear in later packets.
        /// </summary>
        private ByteList _data;
        private ENUM_COMMANDS _command;

        public DeviceCommand(ENUM_COMMANDS command, ByteList data)
        {
            _command = command;
            _data = data;
        }

        /// <summary>
        /// The length byte counts the command byte plus the payload, but not the start, length or
        /// end bytes. For example, CMD_RESET with an empty payload gives 02 01 33 03. The length
        /// cast wraps modulo 256, so a 255-byte payload would encode its length as 00.
        /// </summary>
        public byte[] ToPacket()
        {
            ByteList packet = new ByteList()
            {
                PACKET_START,
                (byte)(1 + _data.Count),
                (byte)_command
            };
            packet.AddRange(_data);
            packet.Add(PACKET_END);

            return packet.ToArray();
        }
    }

    public class HardwareConfigBoardType
    {
        /// <summary>
        /// Each flag is one bit of the first board-type byte, so several can be OR'ed together. The
        /// BRT1 flags reuse bits 0x20 and 0x40, but of a second byte.
        /// </summary>
        public const byte HC_BRT0_SBT01_FLAG = 0x01;
        public const byte HC_BRT0_SBT15_FLAG = 0x02;
        public const byte HC_BRT0_SBT16_FLAG = 0x04;
        public const byte HC_BRT0_SBT17_FLAG = 0x08;
        public const byte HC_BRT0_SBT18_FLAG = 0x10;
        public const byte HC_BRT0_AIO14_FLAG = 0x20;
        public const byte HC_BRT0_AIO58_FLAG = 0x40;
        public const byte HC_BRT0_WIFIMODULE_FLAG = 0x80;

        public const byte HC_BRT1_TONE14_FLAG = 0x20;
        public const byte HC_BRT1_TONE58_FLAG = 0x40;
    }

    /// <summary>
    /// Each offset is the bit position where the matching mask starts. For example,
    /// SYNC_SERIAL_SPEED has offset 5 and mask 0xE0, which covers bits 5 to 7.
    /// </summary>
    public class HardwareConfigOpt1_Offsets
    {
        public const byte SIM_INTERPRETATION_MODE_OFFSET = 0x00;
        public const byte ENABLE_WIFI_FLAG_OFFSET = 0x03;
        public const byte ENABLE_DEBUG_ON_USART2_FLAG_OFFSET = 0x04;
        public const byte SYNC_SERIAL_SPEED_OFFSET = 0x05;
    }

    /// <summary>
    /// The masks cover separate bits of the byte: bits 0-2 are the SIM mode, bit 3 is WiFi, bit 4
    /// is debug, and bits 5-7 are the serial speed. So for a byte 0xA8, 0xA8 &amp; 0xE0 is 0xA0,
    /// which shifted right by 5 gives speed 5.
    /// </summary>
    public class HardwareConfigOpt1_Masks
    {
        public const byte SIM_INTERPRETATION_MODE_MASK = 0x0007;
        public const byte ENABLE_WIFI_FLAG_MASK = 0x0008;
        public const byte ENABLE_DEBUG_ON_USART2_FLAG_MASK = 0x0010;
        public const byte SYNC_SERIAL_SPEED_MASK = 0x00E0;
    }

    public class HardwareConfigOpt2_Offsets
    {
        public const byte SPEAKER_LECTURE_FLAG_OFFSET = 0x00;
        public const byte OEM_FLAG_OFFSET = 0x01;
        public const byte OEM_ID_OFFSET = 0x02;
    }

    /// <summary>
    /// OEM_ID_MASK 0xFC with offset 2 leaves six bits for the OEM id, so ids 0 to 63 fit.
    /// </summary>
    public class HardwareConfigOpt2_Masks
    {
        public const byte SPEAKER_LECTURE_FLAG_MASK = 0x0001;
        public const byte OEM_FLAG_MASK = 0x0002;
        public const byte OEM_ID_MASK = 0x00FC;
    }

    public class HardwareConfigOpt3_Offsets
    {
        public const byte ENABLE_IR_CONTROL_FLAG_OFFSET = 0x00;
        public const byte ENABLE_AMBIENCE_SOUNDS_FLAG_OFFSET = 0x01;
    }

    public class HardwareConfigOpt3_Masks
    {
        public const byte ENABLE_IR_CONTROL_FLAG_MASK = 0x0001;
        public const byte ENABLE_AMBIENCE_SOUNDS_FLAG_MASK = 0x0002;
    }
}
