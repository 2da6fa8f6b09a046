/*
 * Builds the terminal get-address command with no payload, expecting the default single response
 * byte.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class GetAddressTerminalModuleCommand : TerminalModuleCommandBase
	{
		public GetAddressTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_ADDRESS,
					new ByteList(), DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
