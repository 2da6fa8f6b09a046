/*
 * Builds an audio-set command that assigns one audio output to a single group. The group is sent
 * as a raw byte after the parameter code and the output number.
 */
namespace NortaTra.DeviceCommands
{
	public class ConnectAudioOutputToGroupCommand : DeviceCommand
	{
		public ConnectAudioOutputToGroupCommand(ENUM_AUDIO_OUTPUTS audioOutput, byte group)
			: base(ENUM_COMMANDS.CMD_AUDIO_SET, 
                   new ByteList() {
                       (byte)ENUM_AUDIO_PARAMS.AUP_OUTPUT_GROUP, 
                       (byte)audioOutput, 
                       group })
		{ }
	}
}
