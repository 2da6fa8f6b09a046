/*
 * Builds the terminal set-volume-table command, which picks a table for each of two channels.
 * Channel 1 comes first, and each choice is sent as its ENUM_VOLUME_LUT value in one byte.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetVolumeLutTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetVolumeLutTerminalModuleCommand(ENUM_VOLUME_LUT newVolumeLutChannel1, ENUM_VOLUME_LUT newVolumeLutChannel2)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_VOLUME_LUT,
					new ByteList() {
						(byte)newVolumeLutChannel1,
						(byte)newVolumeLutChannel2}, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
