/*
 * Builds the terminal command that writes part of a channel's user volume table. It sends channel,
 * offset and data length as bytes, followed by the data itself.
 */
using System.Collections.Generic;
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class SetUserVolumeLutTerminalModuleCommand : TerminalModuleCommandBase
	{
		public SetUserVolumeLutTerminalModuleCommand(int channel, int offset, byte[] data)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_USER_VOLUME_LUT,
					CreateSetUserVolumeLutByteList(channel, offset, data), DEFAULT_RESPONSE_BYTE_COUNT)
		{ }

		/// <summary>
		/// The length byte is data.Length cast to byte. For example, 16 data bytes give a length
		/// byte of 16 followed by those 16 bytes. Null data throws when Length is read.
		/// </summary>
		private static ByteList CreateSetUserVolumeLutByteList(int channel, int offset, byte[] data)
		{
			ByteList byteList = new ByteList();
			byteList.Add((byte)channel);
			byteList.Add((byte)offset);
			byteList.Add((byte)data.Length);
			byteList.AddRange(data);
			return byteList;
		}
	}
}
