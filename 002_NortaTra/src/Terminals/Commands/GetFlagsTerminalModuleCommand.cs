/*
 * Builds the terminal get-flags command with no payload. The set form sends three flag bytes and a
 * zero.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class GetFlagsTerminalModuleCommand : TerminalModuleCommandBase
	{
		public GetFlagsTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_FLAGS, 
				new ByteList(), DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
