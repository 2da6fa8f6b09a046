/*
 * Builds a projector-get command for one projector command, chosen by the index byte that follows
 * the parameter code.
 */
namespace NortaTra.DeviceCommands
{
	internal class GetProjectorCommandCommand : DeviceCommand
	{
		public GetProjectorCommandCommand(byte cmdIndex) 
            : base(ENUM_COMMANDS.CMD_PROJECTOR_GET, 
                   new ByteList() {(byte)ENUM_PROJECTOR_PARAMS.PRP_COMMAND, cmdIndex})
		{ }
	}
}
