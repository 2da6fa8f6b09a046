namespace NortaTra.DeviceCommands
{
    public class SetDspModeCommand : DeviceCommand
    {
        public SetDspModeCommand(ENUM_DSP_MODES ch1_mode, ENUM_DSP_MODES ch2_mode)
            : base(ENUM_COMMANDS.CMD_DSP_SET,
                   new ByteList() {
                        0x00,
                        (byte)ch1_mode,
                        (byte)ch2_mode })
        { }
    }
}
