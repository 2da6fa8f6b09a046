namespace NortaTra.DeviceCommands
{
	public class SetAmplifierPowerOnCommand : DeviceCommand
	{
		public const byte AMP_PWRON_FLAG	= 0x01;
		
		public SetAmplifierPowerOnCommand(bool powerOn) 
			: base(ENUM_COMMANDS.CMD_AMPLIFIER_SET, 
                   new ByteList() {
                        (byte)4,
                        powerOn ? AMP_PWRON_FLAG : (byte)0 })
		{ }
	}
}
