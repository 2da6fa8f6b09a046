/*
 * Builds an amplifier-get command carrying only the volume parameter code, with no channel or
 * level bytes.
 */
namespace NortaTra.DeviceCommands
{
	public class GetAmplifierVolumeCommand : DeviceCommand
	{
		public GetAmplifierVolumeCommand() 
            : base(ENUM_COMMANDS.CMD_AMPLIFIER_GET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_VOLUME })
		{ }
	}
}
