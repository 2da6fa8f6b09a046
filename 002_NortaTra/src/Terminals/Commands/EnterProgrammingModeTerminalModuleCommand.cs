/*
 * Builds the terminal enter-programming-mode command: one payload byte and the default one-byte
 * response. The exit command sends 0 in that byte instead.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class EnterProgrammingModeTerminalModuleCommand : TerminalModuleCommandBase
	{
		public EnterProgrammingModeTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_ENTER_PROG_MODE,
					new ByteList() {
						0b00000001},		// 0b1 = entering programming mode
					DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
