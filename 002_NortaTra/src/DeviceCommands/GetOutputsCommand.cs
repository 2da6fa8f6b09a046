/*
 * Builds an outputs-get command whose single payload byte is whichever outputs parameter the
 * caller passes.
 */
namespace NortaTra.DeviceCommands
{
	internal class GetOutputsCommand : DeviceCommand
	{
		public GetOutputsCommand(ENUM_OUTPUTS_PARAMS param) 
            : base(ENUM_COMMANDS.CMD_OUTPUTS_GET, 
                   new ByteList() {(byte)param})
		{ }
	}
}
