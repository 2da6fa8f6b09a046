/*
 * Builds the terminal set-address command, sending two new addresses as single bytes, odd first,
 * then even.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetAddressTerminalModuleCommand : TerminalModuleCommandBase
	{
		/// <summary>
		/// The bytes are the ENUM_TERMINALS values themselves; they are not passed through a
		/// protocol's address table.
		/// </summary>
		public SetAddressTerminalModuleCommand(ENUM_TERMINALS newOddAddress, ENUM_TERMINALS newEvenAddress)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_ADDRESS,
					new ByteList() {
						(byte)newOddAddress,
						(byte)newEvenAddress}, DEFAULT_RESPONSE_BYTE_COUNT)
		{ }
	}
}
