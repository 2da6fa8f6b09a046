/*
 * Builds an audio-set command that sets all eight input volumes at once, after the input-volume
 * parameter code.
 */
namespace NortaTra.DeviceCommands
{
	public class SetAudioInputsVolumeCommand : DeviceCommand
	{
		/// <summary>
		/// volumeLevels needs at least eight entries or the indexing throws. Any entries after the
		/// eighth are ignored.
		/// </summary>
		public SetAudioInputsVolumeCommand(byte[] volumeLevels)
			: base(ENUM_COMMANDS.CMD_AUDIO_SET, 
                   new ByteList() {
                        (byte)ENUM_AUDIO_PARAMS.AUP_INPUT_VOLUME, 
                        volumeLevels[0], volumeLevels[1], volumeLevels[2], volumeLevels[3],
                        volumeLevels[4], volumeLevels[5], volumeLevels[6], volumeLevels[7] })
		{ }
	}
}
