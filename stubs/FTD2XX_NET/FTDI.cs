/*
 * Stand-in for FTDI's D2XX managed wrapper (FTD2XX_NET), which no package registry serves.
 * It holds only the members that NortaTra's UsbDeviceCommunication and MPJ6Bootloader call.
 * With the environment variable MPJ6_USB_MAINUNIT unset it reports no device, like a PC with
 * nothing plugged in. With MPJ6_USB_MAINUNIT=host:port it reports one device, described as the
 * MPJ6 main unit, and carries the raw bytes written and read over a TCP connection to that
 * address (the main-unit stand-in, stubs/MainUnit), honouring the read timeout.
 */
using System;
using System.Net.Sockets;

namespace FTD2XX_NET
{
    /// <summary>
    /// Stand-in for the FTDI D2XX device class.
    /// </summary>
    public class FTDI
    {
        /// <summary>
        /// Status codes returned by the D2XX functions.
        /// </summary>
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_INVALID_HANDLE,
            FT_DEVICE_NOT_FOUND,
            FT_DEVICE_NOT_OPENED,
            FT_IO_ERROR,
            FT_INSUFFICIENT_RESOURCES,
            FT_INVALID_PARAMETER,
            FT_INVALID_BAUD_RATE,
            FT_OTHER_ERROR = 18
        }

        /// <summary>
        /// Data bits values for SetDataCharacteristics.
        /// </summary>
        public static class FT_DATA_BITS
        {
            public const byte FT_BITS_8 = 8;
            public const byte FT_BITS_7 = 7;
        }

        /// <summary>
        /// Stop bits values for SetDataCharacteristics.
        /// </summary>
        public static class FT_STOP_BITS
        {
            public const byte FT_STOP_BITS_1 = 0;
            public const byte FT_STOP_BITS_2 = 2;
        }

        /// <summary>
        /// Parity values for SetDataCharacteristics.
        /// </summary>
        public static class FT_PARITY
        {
            public const byte FT_PARITY_NONE = 0;
        }

        /// <summary>
        /// Flow control values for SetFlowControl.
        /// </summary>
        public static class FT_FLOW_CONTROL
        {
            public const ushort FT_FLOW_NONE = 0;
        }

        /// <summary>
        /// The environment variable that names the main-unit stand-in's raw port (host:port).
        /// </summary>
        public const string MAINUNIT_VARIABLE = "MPJ6_USB_MAINUNIT";

        /// <summary>
        /// Description the one stand-in device reports.
        /// </summary>
        private const string DEVICE_DESCRIPTION = "MPJ6 Main Unit";

        private TcpClient _client;
        private uint _readTimeout = 0;

        public bool IsOpen => (_client != null) && _client.Connected;

        private static string MainUnitAddress => Environment.GetEnvironmentVariable(MAINUNIT_VARIABLE);

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = string.IsNullOrEmpty(MainUnitAddress) ? 0u : 1u;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByDescription(string description)
        {
            string address = MainUnitAddress;
            if (string.IsNullOrEmpty(address) || (description != DEVICE_DESCRIPTION))
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }

            int colon = address.LastIndexOf(':');
            try
            {
                _client = new TcpClient();
                _client.NoDelay = true;
                _client.Connect(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
                return FT_STATUS.FT_OK;
            }
            catch (SocketException)
            {
                _client = null;
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
        }

        public FT_STATUS Close()
        {
            if (_client == null)
            {
                return FT_STATUS.FT_INVALID_HANDLE;
            }

            _client.Close();
            _client = null;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS SetBaudRate(uint baudRate)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetDataCharacteristics(byte dataBits, byte stopBits, byte parity)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetFlowControl(ushort flowControl, byte xon, byte xoff)
        {
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS SetTimeouts(uint readTimeout, uint writeTimeout)
        {
            _readTimeout = readTimeout;
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }

            try
            {
                _client.GetStream().Write(dataBuffer, 0, numBytesToWrite);
                numBytesWritten = (uint)numBytesToWrite;
                return FT_STATUS.FT_OK;
            }
            catch (System.IO.IOException)
            {
                return FT_STATUS.FT_IO_ERROR;
            }
        }

        /// <summary>
        /// Reads up to numBytesToRead bytes; returns with fewer when the read timeout runs out.
        /// </summary>
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            numBytesRead = 0;
            if (!IsOpen)
            {
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            }

            Socket socket = _client.Client;
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(_readTimeout == 0 ? int.MaxValue : _readTimeout);
            try
            {
                while (numBytesRead < numBytesToRead)
                {
                    int remaining = (int)Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds);
                    if (!socket.Poll(remaining * 1000, SelectMode.SelectRead))
                    {
                        break; // read timeout
                    }

                    int count = socket.Receive(dataBuffer, (int)numBytesRead, (int)(numBytesToRead - numBytesRead), SocketFlags.None);
                    if (count == 0)
                    {
                        break; // device gone
                    }

                    numBytesRead += (uint)count;
                }
            }
            catch (SocketException)
            {
                return FT_STATUS.FT_IO_ERROR;
            }

            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint rxQueue)
        {
            rxQueue = IsOpen ? (uint)_client.Available : 0u;
            return IsOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }
    }
}
