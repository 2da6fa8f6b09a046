/*
 * Builds a projector-get command carrying only the baud-rate parameter code, with no further
 * payload.
 */
namespace NortaTra.DeviceCommands
{
	internal class GetProjectorBaudrateCommand : DeviceCommand
	{
		public GetProjectorBaudrateCommand() 
            : base(ENUM_COMMANDS.CMD_PROJECTOR_GET, 
                   new ByteList() {(byte)ENUM_PROJECTOR_PARAMS.PRP_BAUDRATE})
		{ }
	}
}
