namespace NortaTra.DeviceCommands
{
	internal class SetOutputsTimeoutCommand : DeviceCommand
	{
		public SetOutputsTimeoutCommand(byte output, ushort timeout) 
            : base(ENUM_COMMANDS.CMD_OUTPUTS_SET, 
                    new ByteList() {
                        (byte)4, 
                        output,
                        (byte)(timeout & 0xff), 
                        (byte)((timeout & 0xff00) >> 8) })
		{ }
	}
}
