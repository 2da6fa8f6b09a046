/*
 * Builds an audio-get command with only the signal-level parameter code. Unlike the per-input
 * group query, it takes no input number.
 */
namespace NortaTra.DeviceCommands
{
	public class GetAudioInputsSignalLevelCommand : DeviceCommand
	{
		public GetAudioInputsSignalLevelCommand() 
            : base(ENUM_COMMANDS.CMD_AUDIO_GET, 
                   new ByteList() { 
                        (byte)ENUM_AUDIO_PARAMS.AUP_SIGNAL_LEVEL })
		{ }
	}
}
