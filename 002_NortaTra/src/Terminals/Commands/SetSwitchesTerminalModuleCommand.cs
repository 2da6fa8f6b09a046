/*
 * Builds the terminal set-switches command from a combination of switch bits, sent as a single
 * byte.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetSwitchesTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetSwitchesTerminalModuleCommand(ENUM_TERMINAL_MODULE_SWITCH switches)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_SWITCHES,
					new ByteList() {
						(byte)switches }, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
