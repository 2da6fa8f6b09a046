/*
 * Builds a DSP-get command carrying only the mode parameter code. The set form sends one mode per
 * channel instead.
 */
namespace NortaTra.DeviceCommands
{
    public class GetDspModeCommand : DeviceCommand
    {
        public GetDspModeCommand()
            : base(ENUM_COMMANDS.CMD_DSP_GET,
                   new ByteList() {
                        (byte)ENUM_DSP_PARAMS.DSP_MODE})
        { }
    }
}
