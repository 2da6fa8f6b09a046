/*
 * Builds the terminal get-volume-table command with no payload. The set form sends one table
 * choice per channel.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class GetVolumeLutTerminalModuleCommand : TerminalModuleCommandBase
	{
		public GetVolumeLutTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_VOLUME_LUT,
					new ByteList(), DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
