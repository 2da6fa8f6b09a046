namespace NortaTra.DeviceCommands
{
	public class GetConnectedAudioInputToGroupsCommand : DeviceCommand
	{
		public GetConnectedAudioInputToGroupsCommand(ENUM_AUDIO_INPUTS audioInput) 
            : base(ENUM_COMMANDS.CMD_AUDIO_GET, 
                   new ByteList() {
                        (byte)0, 
                        (byte)audioInput })
		{ }
	}
}
