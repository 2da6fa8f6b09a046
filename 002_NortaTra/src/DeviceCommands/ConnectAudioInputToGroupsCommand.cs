/*
 * Builds an audio-set command that assigns one audio input to a set of groups. The groups mask is
 * sent as two bytes, low byte first.
 */
namespace NortaTra.DeviceCommands
{
	public class ConnectAudioInputToGroupsCommand : DeviceCommand
	{
		/// <summary>
		/// Only the low 16 bits of groups are sent. For example, 0x0105 becomes the bytes 0x05 then
		/// 0x01, and any higher bits are dropped.
		/// </summary>
		public ConnectAudioInputToGroupsCommand(ENUM_AUDIO_INPUTS audioInput, uint groups)
			: base(ENUM_COMMANDS.CMD_AUDIO_SET, 
                   new ByteList() {
                        (byte)ENUM_AUDIO_PARAMS.AUP_INPUT_GROUPS, 
                        (byte)audioInput, 
                        (byte)(groups & 0xff), 
                        (byte)(((groups & 0xff00) >> 8)) })
		{ }
	}
}
