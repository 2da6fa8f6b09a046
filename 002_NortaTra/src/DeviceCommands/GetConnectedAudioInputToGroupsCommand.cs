/*
 * Builds an audio-get command for one input's groups. It sends the input-groups parameter code,
 * then the input number, like the set command but without the two mask bytes.
 */
namespace NortaTra.DeviceCommands
{
	public class GetConnectedAudioInputToGroupsCommand : DeviceCommand
	{
		public GetConnectedAudioInputToGroupsCommand(ENUM_AUDIO_INPUTS audioInput) 
            : base(ENUM_COMMANDS.CMD_AUDIO_GET, 
                   new ByteList() {
                        (byte)ENUM_AUDIO_PARAMS.AUP_INPUT_GROUPS, 
                        (byte)audioInput })
		{ }
	}
}
