/*
 * Builds an outputs-get command for one output's timeout. It sends the timeout parameter code,
 * then the raw output byte.
 */
namespace NortaTra.DeviceCommands
{
	internal class GetOutputsTimeoutCommand : DeviceCommand
	{
		public GetOutputsTimeoutCommand(byte output) 
            : base(ENUM_COMMANDS.CMD_OUTPUTS_GET, 
                   new ByteList() { 
                        (byte)ENUM_OUTPUTS_PARAMS.OUP_TIMEOUT, 
                        output })
		{ }
	}
}
