/*
 * Holds compile-time constants for amplifier volume: 0 means mute, usable levels run from 1 to 50
 * in steps of 2, and the default is 12.
 */
namespace NortaTra.DeviceCommands
{
	public class AmplifierVolume
	{
		public const int VOLUME_RANGE	= 100;
		public const int VOLUME_STEP	= 2;
		
		public const int VOLUME_MUTE    = 0;
		public const int VOLUME_MIN		= 1;
		public const int VOLUME_MAX		= 50;
		public const int VOLUME_DEFAULT	= 12;
	}
}
