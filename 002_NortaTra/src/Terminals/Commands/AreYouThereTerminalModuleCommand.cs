/*
 * Builds the terminal "are you there" command with an empty payload and the default one-byte
 * response length.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class AreYouThereTerminalModuleCommand : TerminalModuleCommandBase
	{
		public AreYouThereTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_ARE_YOU_THERE,
					new ByteList(), DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
