/*
 * Builds an amplifier-set command with seven payload bytes. They are the volume parameter code,
 * left and right levels for channel pairs 1-2 and 3-4, a mixing volume, and mixing flags.
 */
namespace NortaTra.DeviceCommands
{
	public class SetAmplifierVolumeCommand : DeviceCommand
	{
		/// <summary>
		/// Values are sent unchecked, so keeping them within the AmplifierVolume limits is up to
		/// the caller.
		/// </summary>
		public SetAmplifierVolumeCommand(byte ch12volumeLeft, byte ch12volumeRight,
                                         byte ch34volumeLeft, byte ch34volumeRight,
                                         byte mixingVolume, byte mixingFlags)
			: base(ENUM_COMMANDS.CMD_AMPLIFIER_SET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_VOLUME,
                        ch12volumeLeft, ch12volumeRight,
                        ch34volumeLeft, ch34volumeRight,
                        mixingVolume, mixingFlags })
		{ }
	}
}
