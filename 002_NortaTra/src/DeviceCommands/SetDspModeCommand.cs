/*
 * Builds a DSP-set command that sets the mode of two channels at once. It sends the mode parameter
 * code, then the channel 1 mode, then the channel 2 mode.
 */
namespace NortaTra.DeviceCommands
{
    public class SetDspModeCommand : DeviceCommand
    {
        public SetDspModeCommand(ENUM_DSP_MODES ch1_mode, ENUM_DSP_MODES ch2_mode)
            : base(ENUM_COMMANDS.CMD_DSP_SET,
                   new ByteList() {
                        (byte)ENUM_DSP_PARAMS.DSP_MODE,
                        (byte)ch1_mode,
                        (byte)ch2_mode })
        { }
    }
}
