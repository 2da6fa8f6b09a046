/*
 * Queries a connected device over DeviceCommunication and caches what it reports: board and module
 * flags, firmware, protocol and terminal firmware versions, serial number, clock, power-on count,
 * option bytes, connected-terminal flags and OEM data. The constructor calls Clear to set defaults
 * for the board, module, version and option fields. ReadConfiguration then sends one command after
 * another. Each Read method parses deviceCommunication.Response only when its code is
 * RESPONSE_DATA and otherwise keeps the earlier value. ReadOptions has to come before
 * ReadConnectedTerminals and ReadOemData, because those use NumberOfTerminals, IsOem and OemId.
 * The remaining public methods write or read single Wi-Fi and IP settings, or force demo values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NortaTra.Terminals.Commands;

namespace NortaTra
{
    public class DeviceConfiguration
    {
        // Public

        const Int32 REF_YEAR = 2000;
        const Int32 REF_MONTH = 1;
        const Int32 REF_DAY = 1;
        const Int32 REF_HOUR = 0;
        const Int32 REF_MINUTE = 0;
        const Int32 REF_SECOND = 0;
        /// <summary>
        /// Applied in ReadTerminalsType, where the upper four bits of that byte are ignored.
        /// </summary>
        const Int32 TERMINALS_TYPE_MASK = 0x0F;
        /// <summary>
        /// Inclusive bounds that ReadOptions requires of option byte 0 before it accepts any option
        /// byte. DEFAULT is the terminal count Clear puts in place before a successful read.
        /// </summary>
        public const int MINIMUM_NUM_OF_TERMINALS = 6;
        public const int MAXIMUM_NUM_OF_TERMINALS = 40;
        public const int DEFAULT_NUM_OF_TERMINALS = 16;

        public ENUM_BOARD_TYPE Slot01BoardType { get { return _slot01BoardType; } }
        public ENUM_BOARD_TYPE Slot15BoardType { get { return _slot15BoardType; } }
        public ENUM_BOARD_TYPE Slot16BoardType { get { return _slot16BoardType; } }
        public ENUM_BOARD_TYPE Slot17BoardType { get { return _slot17BoardType; } }
        public ENUM_BOARD_TYPE Slot18BoardType { get { return _slot18BoardType; } }
        public bool Aio14Installed { get { return _aio14Installed; } }
        public bool Aio58Installed { get { return _aio58Installed; } }
        public bool Tone14Installed { get { return _tone14Installed; } }
        public bool Tone58Installed { get { return _tone58Installed; } }
        public bool IsWifiModuleInstalled { get { return _isWifiModuleInstalled; } }
        public bool IsWifiModuleEnabled { get { return _isWifiModuleEnabled; } }
        public bool IsDebugOnUsart2Enabled { get { return _isDebugOnUsart2Enabled; } }
        public String Version { get { return _version; } }
        public String ProtocolVersion { get { return _protocolVersion; } }
        public String SerialNumber { get { return _serialNumber; } }
        public DateTime Time { get { return _time; } }
        public UInt32 NumberOfPowerOn { get { return _numberOfPowerOn; } }
        public int NumberOfTerminals { get { return _numberOfTerminals; } }
        public TERMINAL_TYPE TerminalsType { get { return _terminalsType; } }
        /// <summary>
        /// Computed on every access from the current terminal type, so it follows any later
        /// ReadTerminalsType.
        /// </summary>
        public String TerminalsTypeText { get { return GetTerminalTypeText(); } }
        public String TerminalFirmwareVersion { get { return _terminalFirwareVersion;} }
        /// <summary>
        /// Bit n of this value comes from bit n%8 of data byte n/8 of the connected-terminals
        /// reply.
        /// </summary>
        public UInt64 ConnectedTerminalsFlags { get { return _connectedTerminalsFlags;} }
        public ENUM_SIM_INTERPRETATION_MODE SimultanousInterpretationMode { get { return _simultanousInterpretationMode; } }
        public ENUM_SYNC_SERIAL_SPEED SyncSerialSpeed { get { return _syncSerialSpeed; } }
        /// <summary>
        /// These auto-properties are set only by ExtractOptionsFromByte2 and
        /// ExtractOptionsFromByte3, and OemData only by ReadOemData. Clear does not reset them.
        /// </summary>
        public bool SpeakerLecture { get; private set; }
        public bool IsOem { get; private set; }
        public OemId OemId { get; private set; }
        public byte[] OemData { get; private set; }
        public bool IsInfraredControlEnabled { get; private set; }
        public bool AreAmbienceSoundsEnabled { get; private set; }

        public DeviceConfiguration()
        {
            Clear();
        }

        /// <summary>
        /// Resets the backing fields that ReadConfiguration fills, with NumberOfTerminals at 16 and
        /// the strings empty. _time, _connectedTerminalsFlags and the auto-properties keep their
        /// current values.
        /// </summary>
        public void Clear()
        {
            _slot01BoardType = ENUM_BOARD_TYPE.BT_DM_BOARD;
            _slot15BoardType = ENUM_BOARD_TYPE.BT_DM_BOARD;
            _slot16BoardType = ENUM_BOARD_TYPE.BT_DM_BOARD;
            _slot17BoardType = ENUM_BOARD_TYPE.BT_DM_BOARD;
            _slot18BoardType = ENUM_BOARD_TYPE.BT_DM_BOARD;
            _aio14Installed = false;
            _aio58Installed = false;
            _tone14Installed = false;
            _tone58Installed = false;
            _isWifiModuleInstalled = false;
            _isWifiModuleEnabled = false;
            _isDebugOnUsart2Enabled = false;
            _version = String.Empty;
            _protocolVersion = string.Empty;
            _serialNumber = String.Empty;
            _numberOfPowerOn = 0;
            _terminalsType = TERMINAL_TYPE.TERMINAL_TYPE_UNKNOWN;
            _numberOfTerminals = DEFAULT_NUM_OF_TERMINALS;
            _terminalFirwareVersion = "";
            _simultanousInterpretationMode = ENUM_SIM_INTERPRETATION_MODE.STM_NONE;
            _syncSerialSpeed = ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_VERY_HIGH;
        }

        /// <summary>
        /// Each step sends one command and reads deviceCommunication.Response. A step whose reply
        /// is not RESPONSE_DATA leaves its fields as they were. The boolean results of the Read
        /// methods are not checked, so later steps run even after an earlier one fails.
        /// </summary>
        public void ReadConfiguration(DeviceCommunication deviceCommunication)
        {
            ReadProtocolVersion(deviceCommunication);
            ReadBoardTypes(deviceCommunication);
            ReadVersion(deviceCommunication);
            ReadSerialNumber(deviceCommunication);
            ReadDateTime(deviceCommunication);
            ReadPowerOnCounter(deviceCommunication);
            // If the option reply fails the range check, NumberOfTerminals becomes 0, and
            // ReadConnectedTerminals then sends a count of 2.
            ReadOptions(deviceCommunication);
            ReadTerminalsType(deviceCommunication);
            // Sized to TERMINAL_MAX_COUNT because ReadConnectedTerminals copies up to that many
            // per-terminal bytes into it.
            byte[] terminalRes = new byte[(int)ENUM_TERMINALS.TERMINAL_MAX_COUNT];
            _connectedTerminalsFlags = ReadConnectedTerminals(deviceCommunication, ref terminalRes);

            ReadTerminalFirwareVersion(deviceCommunication);
            ReadOemData(deviceCommunication);
        }

        /// <summary>
        /// Expects at least two data bytes. Each slot flag in byte 0 becomes board type value 1
        /// when set and 0 when clear, and byte 1 carries the two tone flags.
        /// </summary>
        void ReadBoardTypes(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetBoardTypesCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                // Data is read into a local once because each Data access builds a new copy of the
                // reply bytes.
                byte b0 = response.Data[0];
                _slot01BoardType = (ENUM_BOARD_TYPE)((b0 & HardwareConfigBoardType.HC_BRT0_SBT01_FLAG) == 0 ? 0 : 1);
                _slot15BoardType = (ENUM_BOARD_TYPE)((b0 & HardwareConfigBoardType.HC_BRT0_SBT15_FLAG) == 0 ? 0 : 1);
                _slot16BoardType = (ENUM_BOARD_TYPE)((b0 & HardwareConfigBoardType.HC_BRT0_SBT16_FLAG) == 0 ? 0 : 1);
                _slot17BoardType = (ENUM_BOARD_TYPE)((b0 & HardwareConfigBoardType.HC_BRT0_SBT17_FLAG) == 0 ? 0 : 1);
                _slot18BoardType = (ENUM_BOARD_TYPE)((b0 & HardwareConfigBoardType.HC_BRT0_SBT18_FLAG) == 0 ? 0 : 1);
                _aio14Installed = (b0 & HardwareConfigBoardType.HC_BRT0_AIO14_FLAG) != 0;
                _aio58Installed = (b0 & HardwareConfigBoardType.HC_BRT0_AIO58_FLAG) != 0;
                _isWifiModuleInstalled = (b0 & HardwareConfigBoardType.HC_BRT0_WIFIMODULE_FLAG) != 0;

                byte b1 = response.Data[1];
                _tone14Installed = (b1 & HardwareConfigBoardType.HC_BRT1_TONE14_FLAG) != 0;
                _tone58Installed = (b1 & HardwareConfigBoardType.HC_BRT1_TONE58_FLAG) != 0;
            }
        }

        /// <summary>
        /// Builds the text from every nonzero data byte and skips zeros wherever they occur, so
        /// bytes '1','.','2',0,0 give "1.2". Each byte maps to the char with the same code.
        /// </summary>
        void ReadVersion(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetFirmwareVersionCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                String output = "";

                for (int index = 0; index < response.Data.Count; index++)
                {
                    if (response.Data[index] > 0)   // Remove empty places
                        output += Convert.ToChar(response.Data[index]);
                }

                _version = output;
            }
        }

        /// <summary>
        /// Decodes like ReadVersion and returns true for any data reply, even one that holds no
        /// characters.
        /// </summary>
        bool ReadSerialNumber(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetSerialNumberCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                String output = "";

                for (int index = 0; index < response.Data.Count; index++)
                {
                    if (response.Data[index] > 0)   // Remove empty places
                        output += Convert.ToChar(response.Data[index]);
                }

                _serialNumber = output;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first four data bytes are a little-endian count of seconds after the reference
        /// moment. For example 0x10,0x0E,0x00,0x00 gives 3600, which is one hour past it.
        /// AddSeconds takes a double, so the whole unsigned range converts.
        /// </summary>
        bool ReadDateTime(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetDateTimeCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                UInt32 secondsSinceRef;

                secondsSinceRef = (UInt32)response.Data[0];
                secondsSinceRef |= (UInt32)response.Data[1] << 8;
                secondsSinceRef |= (UInt32)response.Data[2] << 16;
                secondsSinceRef |= (UInt32)response.Data[3] << 24;

                // The reference has DateTimeKind.Unspecified, so _time carries no time zone.
                DateTime reference = new DateTime(REF_YEAR, REF_MONTH, REF_DAY, REF_HOUR, REF_MINUTE, REF_SECOND);
                _time = reference.AddSeconds(secondsSinceRef);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads a little-endian 32-bit counter like ReadDateTime, so 0x2C,0x01,0x00,0x00 reads as
        /// 300.
        /// </summary>
        bool ReadPowerOnCounter(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetPowerOnCounter());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                UInt32 powerOnCounter;

                powerOnCounter = (UInt32)response.Data[0];
                powerOnCounter |= (UInt32)response.Data[1] << 8;
                powerOnCounter |= (UInt32)response.Data[2] << 16;
                powerOnCounter |= (UInt32)response.Data[3] << 24;
                _numberOfPowerOn = powerOnCounter;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true only for a data reply of at least four bytes whose byte 0 lies between 6
        /// and 40. Bytes 4 to 7 are passed on only when the reply is exactly eight bytes long.
        /// </summary>
        bool ReadOptions(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetOptionsCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                // Cleared before validation, so a data reply that fails the checks leaves
                // NumberOfTerminals at 0 rather than its earlier value, while the other option
                // fields stay unchanged. For example, byte 0 = 5 gives 0 and byte 0 = 16 gives 16.
                _numberOfTerminals = 0;

                if (response.Data.Count >= 4)
                {
                    var byte0 = response.Data[0];

                    // Range check
                    if (byte0 >= MINIMUM_NUM_OF_TERMINALS && byte0 <= MAXIMUM_NUM_OF_TERMINALS)
                    {
                        ExtractOptionsFromByte0(byte0);
                        ExtractOptionsFromByte1(response.Data[1]);
                        ExtractOptionsFromByte2(response.Data[2]);
                        ExtractOptionsFromByte3(response.Data[3]);

                        if (response.Data.Count == 8)
                        {
                            ExtractOptionsFromByte4(response.Data[4]);
                            ExtractOptionsFromByte5(response.Data[5]);
                            ExtractOptionsFromByte6(response.Data[6]);
                            ExtractOptionsFromByte7(response.Data[7]);
                        }

                        return true;
                    }
                }
            }
            return false;
        }

        private void ExtractOptionsFromByte0(byte optionByte)
        {
            // Byte 0 is the terminal count, already range checked by ReadOptions.
            _numberOfTerminals = optionByte;
        }

        private void ExtractOptionsFromByte1(byte optionByte)
        {
            // Byte 1 packs several fields. Each helper masks out its own bits, so the order of
            // these assignments does not matter.
            _simultanousInterpretationMode = ByteToSimultaneousInterpretationMode(optionByte);
            _isWifiModuleEnabled = (optionByte & HardwareConfigOpt1_Masks.ENABLE_WIFI_FLAG_MASK) != 0;
            _isDebugOnUsart2Enabled = (optionByte & HardwareConfigOpt1_Masks.ENABLE_DEBUG_ON_USART2_FLAG_MASK) != 0;
            _syncSerialSpeed = ByteToSyncSerialSpeed(optionByte);
        }

        private void ExtractOptionsFromByte2(byte optionByte)
        {
            // OemId is the masked field shifted down to bit 0. It is stored even when the OEM flag
            // is clear, and ReadOemData uses it only when IsOem is true.
            SpeakerLecture = ((optionByte & HardwareConfigOpt2_Masks.SPEAKER_LECTURE_FLAG_MASK) != 0);
            IsOem = ((optionByte & HardwareConfigOpt2_Masks.OEM_FLAG_MASK) != 0);
            OemId = (OemId)((optionByte & HardwareConfigOpt2_Masks.OEM_ID_MASK) >> HardwareConfigOpt2_Offsets.OEM_ID_OFFSET);
        }

        private void ExtractOptionsFromByte3(byte optionByte)
        {
            IsInfraredControlEnabled = ((optionByte & HardwareConfigOpt3_Masks.ENABLE_IR_CONTROL_FLAG_MASK) != 0);
            AreAmbienceSoundsEnabled = ((optionByte & HardwareConfigOpt3_Masks.ENABLE_AMBIENCE_SOUNDS_FLAG_MASK) != 0);
        }

        private void ExtractOptionsFromByte4(byte optionByte)
        {
        }

        private void ExtractOptionsFromByte5(byte optionByte)
        {
        }

        private void ExtractOptionsFromByte6(byte optionByte)
        {
        }

        private void ExtractOptionsFromByte7(byte optionByte)
        {
        }

        /// <summary>
        /// Decodes like ReadVersion. It returns nothing, so a failed reply shows only as an
        /// unchanged ProtocolVersion.
        /// </summary>
        void ReadProtocolVersion(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetProtocolVersionCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                String output = "";

                for (int index = 0; index < response.Data.Count; index++)
                {
                    if (response.Data[index] > 0)   // Remove empty places
                        output += Convert.ToChar(response.Data[index]);
                }

                _protocolVersion = output;
            }
        }

        /// <summary>
        /// Masks byte 1 down to the mode bits and casts the result. Any value above STM_4LANG_2730
        /// in the enum's numeric order maps to STM_INVALID_VALUE, so that member must stay the
        /// highest valid one.
        /// </summary>
        private ENUM_SIM_INTERPRETATION_MODE ByteToSimultaneousInterpretationMode(byte dataByte)
        {
            ENUM_SIM_INTERPRETATION_MODE simInterpretationMode;

            dataByte &= HardwareConfigOpt1_Masks.SIM_INTERPRETATION_MODE_MASK;
            simInterpretationMode = (ENUM_SIM_INTERPRETATION_MODE)dataByte;

            Boolean valueIsValid = simInterpretationMode <= ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730;
            if (valueIsValid)
            {
                return simInterpretationMode;
            }
            else
            {
                return ENUM_SIM_INTERPRETATION_MODE.STM_INVALID_VALUE;
            }
        }

        /// <summary>
        /// Masks the speed bits, shifts them down by their offset, and maps anything above
        /// SYNC_SERIAL_SPEED_EXTRA_LOW2 to SYNC_SERIAL_SPEED_INVALID, using the same ordering rule
        /// as the mode conversion.
        /// </summary>
        private ENUM_SYNC_SERIAL_SPEED ByteToSyncSerialSpeed(byte dataByte)
        {
            ENUM_SYNC_SERIAL_SPEED syncSerialSpeed;

            dataByte &= HardwareConfigOpt1_Masks.SYNC_SERIAL_SPEED_MASK;
            dataByte >>= HardwareConfigOpt1_Offsets.SYNC_SERIAL_SPEED_OFFSET;
            syncSerialSpeed = (ENUM_SYNC_SERIAL_SPEED)dataByte;

            bool valueIsValid = syncSerialSpeed <= ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_EXTRA_LOW2;
            if (valueIsValid)
            {
                return syncSerialSpeed;
            }
            else
            {
                return ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_INVALID;
            }
        }

        bool ReadTerminalsType(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetTerminalsTypeCommand());
            DeviceResponse response = deviceCommunication.Response;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                _terminalsType = TERMINAL_TYPE.TERMINAL_TYPE_UNKNOWN;
                _terminalsType = (TERMINAL_TYPE)(response.Data[0] & TERMINALS_TYPE_MASK);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the enum member whose numeric value is one higher than the count, so 16 gives
        /// the member with value 17.
        /// </summary>
        static public ENUM_TERMINALS NumberOfTerminalsToEnumTerminal(int numberOfTerminals)
        {
            return (ENUM_TERMINALS)(numberOfTerminals + 1);
        }

        /// <summary>
        /// Sends an are-you-there request with NumberOfTerminals + 2 and ACK as the expected
        /// answer. The first eight data bytes form a little-endian 64-bit flag word, with byte 1
        /// landing in bits 8 to 15. Further bytes, up to TERMINAL_MAX_COUNT of them, are copied
        /// into terminalResponses from index 0. On a non-data reply it returns 0 and leaves the
        /// array untouched.
        /// </summary>
        public UInt64 ReadConnectedTerminals(DeviceCommunication deviceCommunication, ref byte[] terminalResponses)
        {
            deviceCommunication.SendCommand(new GetConnectedTerminalsCommand(NumberOfTerminals + 2, ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_ARE_YOU_THERE, ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK));
            DeviceResponse response = deviceCommunication.Response;

            UInt64 result = 0;

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                result |= response.Data[0];
                result |= (UInt64)response.Data[1] << 8;
                result |= (UInt64)response.Data[2] << 16;
                result |= (UInt64)response.Data[3] << 24;

                result |= (UInt64)response.Data[4] << 32;
                result |= (UInt64)response.Data[5] << 40;
                result |= (UInt64)response.Data[6] << 48;
                result |= (UInt64)response.Data[7] << 56;

                // With 12 data bytes this copies 4. terminalResponses must hold at least this many
                // bytes, otherwise Array.Copy throws.
                int terminalResSize = Math.Min(response.Data.Count - 8, (int)ENUM_TERMINALS.TERMINAL_MAX_COUNT);

                if (terminalResSize > 0)
                    Array.Copy(response.Data.ToArray(), 8, terminalResponses, 0, terminalResSize);
            }

            return result;
        }

        /// <summary>
        /// Probes terminal addresses from TERMINAL1 onward until one answers with anything other
        /// than RESPONSE_TERMINAL_NO_RESPONSE, or NextTerminalAddress yields TERMINAL_NONE. The
        /// version therefore comes from the first terminal that replies.
        /// </summary>
        bool ReadTerminalFirwareVersion(DeviceCommunication deviceCommunication)
        {
            DeviceResponse response;

            var terminalModuleAddress = ENUM_TERMINALS.TERMINAL1;
            Terminals.Commands.TerminalModuleCommandBase command = new Terminals.Commands.GetFirmwareVersionTerminalModuleCommand();
            do
            {
                var sender = new Terminals.TerminalCommandSender(deviceCommunication);
                response = sender.SendCommand(terminalModuleAddress, command);

                terminalModuleAddress = Terminals.Commands.TerminalModuleCommandBase.NextTerminalAddress(terminalModuleAddress);
            } while (response.Is(ENUM_RESPONSES.RESPONSE_TERMINAL_NO_RESPONSE) && (terminalModuleAddress != ENUM_TERMINALS.TERMINAL_NONE));

            if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                String output = "";

                // Byte 0 is the terminal's ACK, byte 1 the string length, then that many
                // characters, so [ACK, 3, '1', '.', '0'] gives "1.0". Without ACK the method still
                // returns true but keeps the earlier version.
                if (response.Data[0] == (byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK)
                {
                    int stringLength = response.Data[1];
                    for (int index = 0; index < stringLength; index++)
                    {
                        var character = response.Data[2 + index];
                        if (character != 0)   // Remove empty places
                        {
                            output += (char)character;
                        }
                    }

                    _terminalFirwareVersion = output;
                }

                return true;
            }
            return false;
        }

        void ReadOemData(DeviceCommunication deviceCommunication)
        {
            // IsOem and OemId come from option byte 2, so ReadOptions has to run first.
            if (IsOem)
            {
                deviceCommunication.SendCommand(new GetOemInfoCommand(OemId));
                DeviceResponse response = deviceCommunication.Response;

                if (response.Is(ENUM_RESPONSES.RESPONSE_DATA))
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    // The name loop stops at the first zero byte or at the end of the name area,
                    // whichever comes first.
                    int length = Math.Min(response.Data.Count, OEM_NAME_MAX_LENGTH);

                    int start = 0;
                    for (; start < length; start++)
                    {
                        byte character = response.Data[start];
                        if (character == 0)
                        {
                            break;
                        }

                        stringBuilder.Append((char)character);
                    }

                    string oemName = stringBuilder.ToString();
                    // The data area always begins at offset 32, wherever the name ended. With 40
                    // data bytes, offsets 32 to 39 are copied. With 32 or fewer, Math.Max gives 0
                    // and OemData is an empty array.
                    start = OEM_NAME_MAX_LENGTH;
                    length = Math.Max(0, Math.Min(response.Data.Count - OEM_NAME_MAX_LENGTH, OEM_DATA_MAX_LENGTH));

                    byte[] oemData = new byte[length];
                    if (length > 0)
                        Array.Copy(response.Data.ToArray(), start, oemData, 0, length);
                    OemData = oemData;
                }
            }
        }

        /// <summary>
        /// Overwrites the interpretation mode and the module flags read from the device. True
        /// forces STM_4LANG_2730 with these modules installed and Wi-Fi enabled. False sets them to
        /// the values Clear uses. A later successful ReadBoardTypes and ReadOptions replace them
        /// again.
        /// </summary>
        public void AllowDemoMode(bool demo)
        {
            if (demo)
            {
                _simultanousInterpretationMode = ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730;
                _aio14Installed = true;
                _aio58Installed = true;
                _tone14Installed = true;
                _isWifiModuleInstalled = true;
                _isWifiModuleEnabled = true;
            }
            else
            {
                _simultanousInterpretationMode = ENUM_SIM_INTERPRETATION_MODE.STM_NONE;
                _aio14Installed = false;
                _aio58Installed = false;
                _tone14Installed = false;
                _isWifiModuleInstalled = false;
                _isWifiModuleEnabled = false;
            }
        }

        /// <summary>
        /// The payload is two length-prefixed ASCII fields, so ssid "ab" and password "xyz" give 02
        /// 61 62 03 78 79 7A. Each length is cast to one byte, and Encoding.ASCII turns non-ASCII
        /// characters into '?'. The reply is not read here.
        /// </summary>
        public void SetSsidAndPassword(DeviceCommunication deviceCommunication, string ssid, string password)
        {
            ByteList parameters = new ByteList();

            byte[] ssidBytes = Encoding.ASCII.GetBytes(ssid);
            byte[] passwordBytes = Encoding.ASCII.GetBytes(password);

            parameters.Add((byte)ssidBytes.Length);
            parameters.AddRange(ssidBytes);
            parameters.Add((byte)passwordBytes.Length);
            parameters.AddRange(passwordBytes);

            deviceCommunication.SendCommand(new SetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS.HCP_WIFI_SSID_PASSWORD, parameters.ToArray()));
        }

        /// <summary>
        /// Decodes every data byte after the response code as ASCII, and zero bytes become NUL
        /// characters. The code itself is not examined, so the result is whatever bytes follow it.
        /// </summary>
        public string GetLocalIP(DeviceCommunication deviceCommunication)
        {
            deviceCommunication.SendCommand(new GetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS.HCP_LOCAL_IP));
            DeviceResponse response = deviceCommunication.Response;
            return Encoding.ASCII.GetString(response.Data.ToArray());
        }

        /// <summary>
        /// Uses the same length-prefixed layout as SetSsidAndPassword, with fields in the order ip,
        /// gateway, netmask.
        /// </summary>
        public void SetLocalIP(DeviceCommunication deviceCommunication, string ip, string gateway, string netmask)
        {
            ByteList parameters = new ByteList();

            byte[] ipBytes = Encoding.ASCII.GetBytes(ip);
            byte[] gatewayBytes = Encoding.ASCII.GetBytes(gateway);
            byte[] netmaskBytes = Encoding.ASCII.GetBytes(netmask);
            
            parameters.Add((byte)ipBytes.Length);
            parameters.AddRange(ipBytes);
            parameters.Add((byte)gatewayBytes.Length);
            parameters.AddRange(gatewayBytes);
            parameters.Add((byte)netmaskBytes.Length);
            parameters.AddRange(netmaskBytes);

            deviceCommunication.SendCommand(new SetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS.HCP_LOCAL_IP, parameters.ToArray()));
        }


        // Private

        private ENUM_BOARD_TYPE _slot01BoardType;
        private ENUM_BOARD_TYPE _slot15BoardType;
        private ENUM_BOARD_TYPE _slot16BoardType;
        private ENUM_BOARD_TYPE _slot17BoardType;
        private ENUM_BOARD_TYPE _slot18BoardType;
        private bool _aio14Installed;
        private bool _aio58Installed;
        private bool _tone14Installed;
        private bool _tone58Installed;
        private bool _isWifiModuleInstalled;
        private bool _isWifiModuleEnabled;
        private bool _isDebugOnUsart2Enabled;
        private String _version;
        private String _protocolVersion;
        private String _serialNumber;
        private DateTime _time;
        private UInt32 _numberOfPowerOn;
        private int _numberOfTerminals;
        private TERMINAL_TYPE _terminalsType;
        /// <summary>
        /// ReadConfiguration replaces this with the ReadConnectedTerminals result, which is 0 when
        /// that request gets no data reply.
        /// </summary>
        private UInt64 _connectedTerminalsFlags = 0x3FFFFFFFFFCUL;
        private string _terminalFirwareVersion;
        private ENUM_SIM_INTERPRETATION_MODE _simultanousInterpretationMode;
        private ENUM_SYNC_SERIAL_SPEED _syncSerialSpeed;

        /// <summary>
        /// Layout of the OEM info reply parsed in ReadOemData: a name area of this many bytes, then
        /// at most OEM_DATA_MAX_LENGTH data bytes.
        /// </summary>
        const int OEM_NAME_MAX_LENGTH = 32;
        const int OEM_DATA_MAX_LENGTH = 128;

        /// <summary>
        /// Only the two listed types have names. Every other value, including
        /// TERMINAL_TYPE_UNKNOWN, gives "?".
        /// </summary>
        String GetTerminalTypeText()
        {
            switch (_terminalsType)
            {
                case TERMINAL_TYPE.TERMINAL_TYPE_MPJ_SU3: return "BRIVIRIO_SU3";
                case TERMINAL_TYPE.TERMINAL_TYPE_MPJ_SU4: return "BRIVIRIO_SU4";
                default: return "?";
            }
        }
    }
}
