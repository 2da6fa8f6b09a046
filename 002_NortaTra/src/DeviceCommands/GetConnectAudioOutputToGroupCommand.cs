/*
 * Builds an audio-get command for the group of one audio output. It sends the output-group
 * parameter code, then the output number, like the set command but without the group byte.
 */
namespace NortaTra.DeviceCommands
{
	public class GetConnectAudioOutputToGroupCommand : DeviceCommand
	{
		public GetConnectAudioOutputToGroupCommand(ENUM_AUDIO_OUTPUTS audioOutput) 
            : base(ENUM_COMMANDS.CMD_AUDIO_GET, 
                   new ByteList() {
                        (byte)ENUM_AUDIO_PARAMS.AUP_OUTPUT_GROUP, 
                        (byte)audioOutput })
		{ }
	}
}
