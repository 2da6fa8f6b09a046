using NortaTra.Terminals.Commands;
using NortaTra.Terminals.Protocols;

namespace NortaTra.Terminals
{
	public class TerminalCommandSender
	{
		private readonly DeviceCommunication _deviceCommunication;
		public ProtocolBase Protocol { get; set; } = new Protocol_1_4_2_3();

		public TerminalCommandSender(DeviceCommunication deviceCommunication)
		{
			_deviceCommunication = deviceCommunication;
		}

		public DeviceResponse SendCommand(ENUM_TERMINALS address, TerminalModuleCommandBase command)
		{
			// A terminal with no address in the current protocol translates to TERMINAL_NONE. In
			// that case the command is not sent and an empty DeviceResponse is returned.
			byte addr = Protocol.TranslateAddress(address);
			if (addr == (byte)ENUM_TERMINALS.TERMINAL_NONE)
				return new DeviceResponse();

			_deviceCommunication.SendTerminalModuleCommand(addr, command);
			// The result is read from the connection's Response property right after the send
			// call.
			return _deviceCommunication.Response;
		}
	}
}
