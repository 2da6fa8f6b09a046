/*
 * Builds an outputs-set command for one output's timeout. The 16-bit timeout is sent low byte
 * first.
 */
namespace NortaTra.DeviceCommands
{
	internal class SetOutputsTimeoutCommand : DeviceCommand
	{
		/// <summary>
		/// For example, a timeout of 300 (0x012C) is sent as 0x2C then 0x01.
		/// </summary>
		public SetOutputsTimeoutCommand(byte output, ushort timeout) 
            : base(ENUM_COMMANDS.CMD_OUTPUTS_SET, 
                    new ByteList() {
                        (byte)ENUM_OUTPUTS_PARAMS.OUP_TIMEOUT, 
                        output,
                        (byte)(timeout & 0xff), 
                        (byte)((timeout & 0xff00) >> 8) })
		{ }
	}
}
