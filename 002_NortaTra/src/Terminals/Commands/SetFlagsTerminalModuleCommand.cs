/*
 * Builds the terminal set-flags command with four payload bytes: the main flags, the flags for
 * terminals 1 and 2, and a trailing zero.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetFlagsTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetFlagsTerminalModuleCommand(byte flagsMain, byte flagsTerminal1, byte flagsTerminal2)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_FLAGS,
					new ByteList() {
						flagsMain,
						flagsTerminal1,
						flagsTerminal2,
						(byte)0}, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
