/*
 * Builds a projector send-command whose only payload byte is cmdIndex. Unlike the get and set
 * forms, no parameter code goes in front.
 */
namespace NortaTra.DeviceCommands
{
	internal class SendProjectorCommandCommand : DeviceCommand
	{
		public SendProjectorCommandCommand(byte cmdIndex) 
            : base(ENUM_COMMANDS.CMD_PROJECTOR_SEND_CMD, 
                   new ByteList() {cmdIndex})
		{ }
	}
}
