/*
 * Builds the terminal exit-programming-mode command, the counterpart of the enter command. It has
 * one payload byte and the default one-byte response length.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class ExitProgrammingModeTerminalModuleCommand : TerminalModuleCommandBase
	{
		public ExitProgrammingModeTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_EXIT_PROG_MODE,
					new ByteList() {
						0b00000000},		// 0b0 = exiting programming mode
					DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
