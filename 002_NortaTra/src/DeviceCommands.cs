/*
 * Ready-made DeviceCommand subclasses, each fixing a command code and building its payload in the
 * constructor. Nothing is sent here; callers hand these objects to a transport. Configuration
 * reads use CMD_CONFIGURATION_GET, with a first payload byte that selects the parameter. Terminal
 * setters and getters send a terminal parameter byte, then the terminal, then any values. Every
 * payload value is cast to byte, so larger numbers keep only their low eight bits.
 */
using NortaTra.Terminals.Commands;
using System.Collections.Generic;

namespace NortaTra
{
    public class ResetCommand : DeviceCommand
    {
        /// <summary>
        /// The payload is empty, so the packet is 02 01 33 03.
        /// </summary>
        public ResetCommand() : base(ENUM_COMMANDS.CMD_RESET, new ByteList())
        {
        }
    }

    public class InitalizeCommand : DeviceCommand
    {
        /// <summary>
        /// The payload is empty, so the packet is 02 01 45 03.
        /// </summary>
        public InitalizeCommand() : base(ENUM_COMMANDS.CMD_INITIALIZE, new ByteList())
        {
        }
    }

    public class GetSerialNumberCommand : DeviceCommand
    {
        /// <summary>
        /// The single selector byte gives a packet of 02 02 3B &lt;selector&gt; 03. The other
        /// one-byte getters below differ only in the selector.
        /// </summary>
        public GetSerialNumberCommand() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_SERIAL_NUMBER })
        {
        }
    }

    public class GetDateTimeCommand : DeviceCommand
    {
        public GetDateTimeCommand() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_DATETIME })
        {
        }
    }

    public class GetFirmwareVersionCommand : DeviceCommand
    {
        public GetFirmwareVersionCommand() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_VERSION })
        {
        }
    }

    public class GetProtocolVersionCommand : DeviceCommand
    {
        public GetProtocolVersionCommand() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_PROTOCOL_VERSION })
        {
        }
    }

    public class GetBoardTypesCommand : DeviceCommand
    {
        public GetBoardTypesCommand() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_BOARDS_TYPES })
        {
        }
    }

    public class GetOptionsCommand : DeviceCommand
    {
        public GetOptionsCommand(): base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_OPTIONS })
        {
        }
    }

    public class GetOemInfoCommand : DeviceCommand
    {
        /// <summary>
        /// A second payload byte names which OEM id to query.
        /// </summary>
        public GetOemInfoCommand(OemId oemId) : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_OEM_INFO, (byte)oemId })
        {
        }
    }

    public class GetTerminalsTypeCommand : DeviceCommand
    {
        public GetTerminalsTypeCommand() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_TERMINALS_TYPE })
        {
        }
    }

    public class GetConnectedTerminalsCommand : DeviceCommand
    {
        /// <summary>
        /// The payload is the selector, a fixed 00, the last terminal index, the terminal command
        /// and the expected response. An expectedTerminalCount of 8 sends 07. A count of 0 gives
        /// -1, which the unchecked cast turns into FF.
        /// </summary>
        public GetConnectedTerminalsCommand(int expectedTerminalCount,
            ENUM_TERMINAL_COMMANDS terminalCommandCode = ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_ARE_YOU_THERE,
            ENUM_TERMINAL_RESPONSES terminalExpectedResponse = ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK) : 
            base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_CONNECTED_TERMINALS, 0x00, (byte)(expectedTerminalCount - 1), (byte)terminalCommandCode, 
                (byte)terminalExpectedResponse
            })
        {
        }
    }

    public class GetPowerOnCounter : DeviceCommand
    {
        public GetPowerOnCounter() : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)ENUM_HARDWARE_CONFIG_PARAMS.HCP_POWER_ON_COUNTER })
        {
        }
    }
    
    public class GetConfigurationCommand : DeviceCommand
    {
        /// <summary>
        /// Generic form of the fixed getters above: it reads whichever parameter is passed.
        /// </summary>
        public GetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS param) : base(ENUM_COMMANDS.CMD_CONFIGURATION_GET, new ByteList() { (byte)param })
        {
        }
    }

    public class SetConfigurationCommand : DeviceCommand
    {
        /// <summary>
        /// The payload is the parameter byte followed by paramData unchanged. A null paramData
        /// makes AddRange throw ArgumentNullException.
        /// </summary>
        public SetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS param, byte[] paramData) 
            : base(ENUM_COMMANDS.CMD_CONFIGURATION_SET, AddParamData(param, paramData))
        {
        }

        /// <summary>
        /// Static because it runs inside the base constructor call, before an instance exists to
        /// call methods on.
        /// </summary>
        private static ByteList AddParamData(ENUM_HARDWARE_CONFIG_PARAMS param, byte[] paramData)
        {
            ByteList list = new ByteList() { (byte)param };
            list.AddRange(paramData);

            return list;
        }
    }

    public class GetMainUnitStatusCommand : DeviceCommand
    {
        public GetMainUnitStatusCommand() : base(ENUM_COMMANDS.CMD_STATUS_GET, new ByteList() { (byte)ENUM_STATUS_PARAMS.STA_MAIN_UNIT_STATUS })
        {
        }
    }

    public class ConnectHeadphonesToGroupCommand : DeviceCommand
    {
        /// <summary>
        /// Group is an int cast to byte, so 256 would be sent as 0.
        /// </summary>
        public ConnectHeadphonesToGroupCommand(ENUM_TERMINALS terminal, int group) : base(ENUM_COMMANDS.CMD_TERMINAL_SET,
            new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_HEADPHONES, (byte)terminal, (byte)group })
        {
        }
    }

    public class ConnectMicrophoneToGroupCommand : DeviceCommand
    {
        /// <summary>
        /// The bool becomes MIC_ON or MIC_OFF instead of a group number.
        /// </summary>
        public ConnectMicrophoneToGroupCommand(ENUM_TERMINALS terminal, bool micOn) : base(ENUM_COMMANDS.CMD_TERMINAL_SET, 
            new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_MICROPHONE, (byte)terminal, (byte)(micOn ? ENUM_MIC_STATES.MIC_ON : ENUM_MIC_STATES.MIC_OFF)})
        {
        }
    }

    public class ConnectMasterHeadphonesToGroupCommand : DeviceCommand
    {
        public ConnectMasterHeadphonesToGroupCommand(ENUM_TERMINALS terminal, ENUM_GROUPS group) : base(ENUM_COMMANDS.CMD_TERMINAL_SET,
            new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_MASTER_HEADPHONES, (byte)terminal, (byte)group })
        {
        }
    }

    public class ConnectMasterMicrophoneToGroupsCommand : DeviceCommand
    {
        /// <summary>
        /// Groups is a 16-bit mask sent low byte first. For example, 0x0105 sends 05 then 01. Any
        /// bits above bit 15 are dropped.
        /// </summary>
        public ConnectMasterMicrophoneToGroupsCommand(ENUM_TERMINALS terminal, uint groups) : base(ENUM_COMMANDS.CMD_TERMINAL_SET,
            new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_MASTER_MICROPHONE, (byte)terminal, (byte)(groups & 0x00FF), (byte)((groups & 0xFF00) >> 8) })
        {
        }
    }

    public class GetConnectedHeadphonesGroupCommand : DeviceCommand
    {
        /// <summary>
        /// The getters send the same parameter and terminal bytes as the matching setters, but no
        /// value byte.
        /// </summary>
        public GetConnectedHeadphonesGroupCommand(ENUM_TERMINALS terminal) : base(ENUM_COMMANDS.CMD_TERMINAL_GET,
        new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_HEADPHONES, (byte)terminal })
        {
        }
    }

    public class GetConnectedMicrophoneGroupCommand : DeviceCommand
    {
        public GetConnectedMicrophoneGroupCommand(ENUM_TERMINALS terminal) : base(ENUM_COMMANDS.CMD_TERMINAL_GET,
        new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_MICROPHONE, (byte)terminal })
        {
        }
    }

    public class GetConnectedMasterHeadphonesGroupCommand : DeviceCommand
    {
        public GetConnectedMasterHeadphonesGroupCommand(ENUM_TERMINALS terminal) : base(ENUM_COMMANDS.CMD_TERMINAL_GET,
        new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_MASTER_HEADPHONES, (byte)terminal })
        {
        }
    }

    public class GetConnectedMasterMicrophoneGroupsCommand : DeviceCommand
    {
        public GetConnectedMasterMicrophoneGroupsCommand(ENUM_TERMINALS terminal) : base(ENUM_COMMANDS.CMD_TERMINAL_GET,
        new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_MASTER_MICROPHONE, (byte)terminal })
        {
        }
    }

    public class SendTerminalModuleCommandCommand : DeviceCommand
    {
        public SendTerminalModuleCommandCommand(byte address, TerminalModuleCommandBase terminalCommand ) 
            : base(ENUM_COMMANDS.CMD_TERMINAL_MODULE_COMMAND, TerminalCommandToByteList(address, terminalCommand))
        {
        }

        /// <summary>
        /// Static for the same base-call reason. The bytes ConvertCommandToByteList builds from the
        /// address and command follow a leading TEP_TERMINAL_COMMAND byte.
        /// </summary>
        private static ByteList TerminalCommandToByteList(byte address, TerminalModuleCommandBase terminalCommand)
        {
            ByteList list = TerminalModuleCommandBase.ConvertCommandToByteList(address, terminalCommand);

            ByteList data = new ByteList() { (byte)ENUM_TERMINAL_PARAMS.TEP_TERMINAL_COMMAND };
            data.AddRange(list);

            return data;
        }
    }
}
