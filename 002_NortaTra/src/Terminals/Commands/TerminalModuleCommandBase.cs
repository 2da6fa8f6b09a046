/*
 * Base for terminal module commands. Each command holds a command code, a payload and the number
 * of response bytes to expect, and ConvertCommandToByteList frames these for sending. A static
 * helper also steps through terminal addresses.
 */
using System.Collections.Generic;

namespace NortaTra.Terminals.Commands
{
	public class TerminalModuleCommandBase
	{
		public const byte DEFAULT_RESPONSE_BYTE_COUNT = 1;

		public ENUM_TERMINAL_COMMANDS CommandCode { get; }

		public ByteList Data { get; }

		public int ResponseByteCount { get; }

		public TerminalModuleCommandBase(ENUM_TERMINAL_COMMANDS command, ByteList data, int responseByteCount)
		{
			CommandCode = command;
			Data = data;
			ResponseByteCount = responseByteCount;
		}

		/// <summary>
		/// Steps to the next ENUM_TERMINALS value. Past TERMINAL_LAST it returns TERMINAL_NONE
		/// instead.
		/// </summary>
		public static ENUM_TERMINALS NextTerminalAddress(ENUM_TERMINALS address)
		{
			address = address + 1;
			if (address > ENUM_TERMINALS.TERMINAL_LAST)
				address = ENUM_TERMINALS.TERMINAL_NONE;
			return address;
		}

		public static ByteList ConvertCommandToByteList(byte address, TerminalModuleCommandBase command)
		{
			// The frame is the response count, address, command code, payload length, then the
			// payload. For example, the firmware query to address 5 gives 16, 5, the code, then 0.
			// The address byte is used as given.
			ByteList tmList = new ByteList() {
				(byte)command.ResponseByteCount,
				address,
				(byte)command.CommandCode,
				(byte)command.Data.Count };
			tmList.AddRange(command.Data);
			return tmList;
		}

	}
}
