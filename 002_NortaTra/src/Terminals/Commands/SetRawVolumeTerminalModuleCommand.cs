/*
 * Builds the terminal raw-volume command with a channel byte and a raw volume byte. Both ints are
 * truncated to their low 8 bits.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetRawVolumeTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetRawVolumeTerminalModuleCommand(int channel, int rawVolume)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_RAW_VOLUME,
					new ByteList() {
						(byte)channel,
						(byte)rawVolume}, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
