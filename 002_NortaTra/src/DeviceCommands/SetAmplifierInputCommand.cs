/*
 * Builds an amplifier-set command that selects the amplifier's audio input.
 */
namespace NortaTra.DeviceCommands
{
	public class SetAmplifierInputCommand : DeviceCommand
	{
		/// <summary>
		/// The payload is always five bytes: the parameter code, the input number, then three zero
		/// bytes.
		/// </summary>
		public SetAmplifierInputCommand(ENUM_AUDIO_INPUTS audioInput)
			: base(ENUM_COMMANDS.CMD_AMPLIFIER_SET, 
                   new ByteList() {
                        (byte)ENUM_AMPLIFIER_PARAMS.AMP_INPUT, 
                        (byte)audioInput,
                        0, 0, 0  })
		{ }
	}
}
