/*
 * Implements DeviceCommunication with empty bodies for every override, so sending, opening,
 * closing, connecting and connection monitoring do nothing, and what Response returns is left to
 * the base class.
 */
using NortaTra.Terminals.Commands;

namespace NortaTra
{
    class DummyDeviceCommunication : DeviceCommunication
    {
        public override void SendCommand(DeviceCommand command)
        {
        }

        public override void SendTerminalModuleCommand(byte address, TerminalModuleCommandBase terminalCommand)
        {
        }

        public override void Open()
        {
        }

        public override void Close()
        {
        }

        public override void Connect()
        {
        }
        public override void StartConnectionMonitor()
        {
        }
        public override void StopConnectionMonitor()
        {
        }

    }
}
