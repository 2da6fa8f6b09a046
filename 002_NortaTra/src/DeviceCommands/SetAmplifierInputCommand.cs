namespace NortaTra.DeviceCommands
{
	public class SetAmplifierInputCommand : DeviceCommand
	{
		public SetAmplifierInputCommand(ENUM_AUDIO_INPUTS audioInput)
			: base(ENUM_COMMANDS.CMD_AMPLIFIER_SET, 
                   new ByteList() {
                        (byte)1, 
                        (byte)audioInput,
                        0, 0, 0  })
		{ }
	}
}
