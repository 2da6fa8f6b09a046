namespace NortaTra.DeviceCommands
{
    public class GetDspModeCommand : DeviceCommand
    {
        public GetDspModeCommand()
            : base(ENUM_COMMANDS.CMD_DSP_GET,
                   new ByteList() {
                        0x00})
        { }
    }
}
