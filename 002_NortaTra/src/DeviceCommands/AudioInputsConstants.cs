/*
 * Holds compile-time limits for per-input audio volume, the number of audio inputs, and the
 * largest signal level an input can report.
 */
namespace NortaTra.DeviceCommands
{
	public class AudioInputsConstants
	{
		public const int AUDIO_INPUT_VOLUME_MUTE	= 0;
		public const int AUDIO_INPUT_VOLUME_MIN		= 1;
		public const int AUDIO_INPUT_VOLUME_RANGE	= 100;
		public const int AUDIO_INPUT_VOLUME_STEP	= 2;
		public const int AUDIO_INPUT_VOLUME_MAX		= 50;
		public const int AUDIO_INPUT_VOLUME_DEFAULT	= 37;

		/// <summary>
		/// There are eight inputs, matching the eight volume bytes that SetAudioInputsVolumeCommand
		/// sends.
		/// </summary>
		public const int AUDIO_INPUT_COUNT			= 8;

		public const int AUDIO_INPUT_LEVEL_MAX		= 0b11111111;	// 8 bits = 255
	}
}
