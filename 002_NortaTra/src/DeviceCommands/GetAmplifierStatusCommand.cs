namespace NortaTra.DeviceCommands
{
	public class GetAmplifierStatusCommand : DeviceCommand
	{
		public GetAmplifierStatusCommand() 
            : base(ENUM_COMMANDS.CMD_AMPLIFIER_GET, 
                   new ByteList() {
                        (byte)3 })
		{ }
	}
}
