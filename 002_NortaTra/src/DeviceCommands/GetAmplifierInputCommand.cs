namespace NortaTra.DeviceCommands
{
	public class GetAmplifierInputCommand : DeviceCommand
	{
		public GetAmplifierInputCommand() 
            : base(ENUM_COMMANDS.CMD_AMPLIFIER_GET, 
                   new ByteList() {
                        (byte)1 })
		{ }
	}
}
