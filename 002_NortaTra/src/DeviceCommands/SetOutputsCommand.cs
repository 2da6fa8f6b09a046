/*
 * Builds an outputs-set command from any outputs parameter code, followed by a single level byte.
 */
namespace NortaTra.DeviceCommands
{
	internal class SetOutputsCommand : DeviceCommand
	{
		public SetOutputsCommand(ENUM_OUTPUTS_PARAMS param, byte level)
			: base(ENUM_COMMANDS.CMD_OUTPUTS_SET, 
                   new ByteList() {(byte) param, level})
		{ }
	}
}
