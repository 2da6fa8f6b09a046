/*
 * Builds the terminal set-volume command with one byte. The int volume is cast to byte, so only
 * its low 8 bits are sent.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetHeadphonesVolumeTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetHeadphonesVolumeTerminalModuleCommand(int volume)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_VOLUME,
					new ByteList() { (byte)volume }, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
