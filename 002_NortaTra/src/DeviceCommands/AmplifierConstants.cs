/*
 * Holds compile-time limits for the amplifier's bass, middle and treble settings. All three bands
 * share the same signed range, step and default.
 */
namespace NortaTra.DeviceCommands
{
	public class AmplifierConstants
	{
		public const int AMPLIFIER_BASS_DEFAULT		= 0x00;
		/// <summary>
		/// Each band runs from -15 to 15 in steps of 1. That gives 31 settings, with the default of
		/// 0 in the centre.
		/// </summary>
		public const int AMPLIFIER_BASS_MIN			= -15;
		public const int AMPLIFIER_BASS_MAX			= 15;
		public const int AMPLIFIER_BASS_STEP		= 1;

		public const int AMPLIFIER_MIDDLE_DEFAULT	= 0x00;
		public const int AMPLIFIER_MIDDLE_MIN		= -15;
		public const int AMPLIFIER_MIDDLE_MAX		= 15;
		public const int AMPLIFIER_MIDDLE_STEP		= 1;

		public const int AMPLIFIER_TREBLE_DEFAULT	= 0x00;
		public const int AMPLIFIER_TREBLE_MIN		= -15;
		public const int AMPLIFIER_TREBLE_MAX		= 15;
		public const int AMPLIFIER_TREBLE_STEP		= 1;
	}
}
