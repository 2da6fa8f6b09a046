namespace NortaTra.DeviceCommands
{
	internal class SetProjectorBaudrateCommand : DeviceCommand
	{
		public SetProjectorBaudrateCommand(byte baudrate) 
            : base(ENUM_COMMANDS.CMD_PROJECTOR_SET, 
                   new ByteList() {(byte)0, baudrate})
		{ }
	}
}
