/*
 * Builds an amplifier-get command carrying only the status parameter code, with no further
 * arguments.
 */
namespace NortaTra.DeviceCommands
{
	public class GetAmplifierStatusCommand : DeviceCommand
	{
		public GetAmplifierStatusCommand() 
            : base(ENUM_COMMANDS.CMD_AMPLIFIER_GET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_STATUS })
		{ }
	}
}
