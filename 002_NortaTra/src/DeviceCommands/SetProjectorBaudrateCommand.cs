/*
 * Builds a projector-set command: the baud-rate parameter code, then the caller's baudrate byte
 * unchanged.
 */
namespace NortaTra.DeviceCommands
{
	internal class SetProjectorBaudrateCommand : DeviceCommand
	{
		public SetProjectorBaudrateCommand(byte baudrate) 
            : base(ENUM_COMMANDS.CMD_PROJECTOR_SET, 
                   new ByteList() {(byte)ENUM_PROJECTOR_PARAMS.PRP_BAUDRATE, baudrate})
		{ }
	}
}
