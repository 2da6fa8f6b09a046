/*
 * Builds the terminal command that reads a slice of a channel's user volume table. Channel, offset
 * and length are each sent as one byte.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra.Terminals.Commands
{
	public class GetUserVolumeLutTerminalModuleCommand : TerminalModuleCommandBase
	{
		public GetUserVolumeLutTerminalModuleCommand(int channel, int offset, int length)
			: base (ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_USER_VOLUME_LUT,
					CreateGetUserVolumeLutByteList(channel, offset, length), DEFAULT_RESPONSE_BYTE_COUNT)
		{ }

		/// <summary>
		/// Each int is cast to byte, so values above 255 keep only their low 8 bits. For example,
		/// an offset of 260 is sent as 4.
		/// </summary>
		private static ByteList CreateGetUserVolumeLutByteList(int channel, int offset, int length)
		{
			ByteList byteList = new ByteList();
			byteList.Add((byte)channel);
			byteList.Add((byte)offset);
			byteList.Add((byte)length);
			return byteList;
		}
	}
}
