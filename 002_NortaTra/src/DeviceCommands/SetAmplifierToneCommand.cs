/*
 * Builds an amplifier-set command carrying bass, middle and treble for two channel pairs, channels
 * 1-2 then 3-4. Each value follows the tone parameter code as a raw byte.
 */
namespace NortaTra.DeviceCommands
{
	public class SetAmplifierToneCommand : DeviceCommand
	{
		/// <summary>
		/// No range check or conversion happens here, so each byte goes out exactly as passed.
		/// </summary>
		public SetAmplifierToneCommand(byte ch12bass, byte ch12middle, byte ch12treble, 
                                       byte ch34bass, byte ch34middle, byte ch34treble)
			: base(ENUM_COMMANDS.CMD_AMPLIFIER_SET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_TONE, 
                        ch12bass, ch12middle, ch12treble,
                        ch34bass, ch34middle, ch34treble })
		{ }
	}
}
