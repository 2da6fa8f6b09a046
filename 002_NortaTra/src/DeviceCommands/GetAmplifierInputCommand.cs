/*
 * Builds an amplifier-get command whose only payload byte is the amplifier input parameter code.
 */
namespace NortaTra.DeviceCommands
{
	public class GetAmplifierInputCommand : DeviceCommand
	{
		public GetAmplifierInputCommand() 
            : base(ENUM_COMMANDS.CMD_AMPLIFIER_GET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_INPUT })
		{ }
	}
}
