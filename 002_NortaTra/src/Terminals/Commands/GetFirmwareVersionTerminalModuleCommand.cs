/*
 * Builds the terminal firmware-version query, which has no payload.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class GetFirmwareVersionTerminalModuleCommand : TerminalModuleCommandBase
	{
		/// <summary>
		/// The expected response length is 16 bytes instead of the default 1, which leaves room for
		/// the version string.
		/// </summary>
		private const int FIRMWARE_STRING_MAX_LENGTH = 16;

		public GetFirmwareVersionTerminalModuleCommand()
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_FIRMWARE_VERSION,
					new ByteList(), FIRMWARE_STRING_MAX_LENGTH)
		{ }
	}
}
