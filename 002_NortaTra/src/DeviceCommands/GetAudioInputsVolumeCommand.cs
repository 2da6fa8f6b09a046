/*
 * Builds an audio-get command with only the input-volume parameter code. The matching set command
 * sends all eight levels at once.
 */
namespace NortaTra.DeviceCommands
{
	public class GetAudioInputsVolumeCommand : DeviceCommand
	{
		public GetAudioInputsVolumeCommand() 
            : base(ENUM_COMMANDS.CMD_AUDIO_GET, 
                   new ByteList() {
                        (byte)ENUM_AUDIO_PARAMS.AUP_INPUT_VOLUME })
		{ }
	}
}
