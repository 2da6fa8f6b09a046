/*
 * Builds the terminal set-LEDs command from a colour and mode object, producing four payload
 * bytes.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetLedsTerminalModuleCommand : TerminalModuleCommandBase
	{
		/// <summary>
		/// The bytes go out as B, G, R, then the mode code, which is not the R, G, B order of the
		/// object's constructor.
		/// </summary>
		public SetLedsTerminalModuleCommand(TerminalLedColorMode ledColorMode)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_LEDS,
					new ByteList() {
						ledColorMode.B,
						ledColorMode.G,
						ledColorMode.R,
						(byte)ledColorMode.Mode }, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
