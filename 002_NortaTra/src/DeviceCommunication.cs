/*
 * Base for device transports. Subclasses implement open, close, connect, sending, terminal module
 * commands and connection monitoring, and keep the open flag, connected flag and shared response
 * object that callers read.
 */
using NortaTra.Terminals.Commands;
using System;

namespace NortaTra
{
    public abstract class DeviceCommunication : IDisposable
    {
        protected bool _isOpen = false;

        public bool IsOpen => _isOpen;

        protected bool _isConnected = false;

        public bool IsConnected => _isConnected;

        protected DeviceResponse _response = new DeviceResponse();

        public DeviceResponse Response => _response;

        /// <summary>
        /// Delegates to Close, so a using block closes the transport.
        /// </summary>
        public void Dispose()
        {
            Close();
        }

        public abstract void Open();

        public abstract void Close();

        public abstract void Connect();

        public abstract void SendCommand(DeviceCommand command);

        public abstract void SendTerminalModuleCommand(byte address, TerminalModuleCommandBase terminalCommand);

        public abstract void StartConnectionMonitor();

        public abstract void StopConnectionMonitor();
    }
}
