/*
 * Builds an amplifier-set command that switches power on or off. After the power-on parameter code
 * it sends flag 0x01 for on and 0 for off.
 */
namespace NortaTra.DeviceCommands
{
	public class SetAmplifierPowerOnCommand : DeviceCommand
	{
		public const byte AMP_PWRON_FLAG	= 0x01;
		
		public SetAmplifierPowerOnCommand(bool powerOn) 
			: base(ENUM_COMMANDS.CMD_AMPLIFIER_SET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_POWER_ON,
                        powerOn ? AMP_PWRON_FLAG : (byte)0 })
		{ }
	}
}
