using System;
using System.IO;
using System.Net.Sockets;
using NortaTra.Terminals.Commands;

namespace NortaTra
{
    /// <summary>
    /// TCP Socket Device Communication
    /// </summary>
    public class TcpDeviceCommunication : DeviceCommunication
    {
        #region Const's
        /// <summary>
        /// Size of receive buffer
        /// </summary>
        private const int RX_BUFFER_SIZE = 128;

        /// <summary>
        /// Server IP address
        /// </summary>
        private const string SERVER_IP = "192.168.1.1";

        /// <summary>
        /// Server port number
        /// </summary>
        private const int SERVER_PORT = 23;
        #endregion

        #region Private Fields
        /// <summary>
        /// Number of bytes received
        /// </summary>
        private int _bytesRead = 0;

        /// <summary>
        /// IP address of the server.
        /// </summary>
        private string _serverIP = SERVER_IP;

        /// <summary>
        /// Port number of the server.
        /// </summary>
        private int _serverPort = SERVER_PORT;

        /// <summary>
        /// Receive buffer
        /// </summary>
        private byte[] _receiveBuffer = new byte[RX_BUFFER_SIZE];
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TcpDeviceCommunication"/> class.
        /// </summary>
        /// <param name="ip">The IP address of the server.</param>
        public TcpDeviceCommunication(string ip)
        {
            _serverIP = ip ?? SERVER_IP;

            Open();

            if (IsOpen)
            {
                Connect();
            }
        }

        /// <summary>
        /// Use destructor to free computer resources.
        /// </summary>
        ~TcpDeviceCommunication()
        {
            Close();
        }
        #endregion

        #region TcpDeviceCommunication Implementation of DeviceCommunication
        /// <summary>
        /// Close Device Communication.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Open Device Communication.
        /// </summary>
        public override void Open()
        {
            try
            {
                using System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient();
                client.ReceiveTimeout = 1000;
                client.SendTimeout = 1000;
                IAsyncResult ar = client.BeginConnect(_serverIP, _serverPort, null, null);
                if (ar.AsyncWaitHandle.WaitOne(TimeSpan.FromMilliseconds(2000)))
                {
                    client.EndConnect(ar);
                    Console.WriteLine("TcpClient connected.");
                    _isOpen = true;
                    _isConnected = true;
                }
                else
                {
                    Console.WriteLine("TcpClient failed to connect.");
                    _isOpen = false;
                    _isConnected = false;
                }

                client.Close();
            }
            catch (SocketException)
            {
                Console.WriteLine("TcpClient 'Connect' exception.");
                _isOpen = false;
                _isConnected = false;
            }
        }

        /// <summary>
        /// Sends the serial number command to confirm the connection to the device.
        /// </summary>
        public override void Connect()
        {
            SendCommand(new GetSerialNumberCommand());
            if (Response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                _isConnected = true;
            }
            else
            {
                _isConnected = false;
            }
        }

        /// <summary>
        /// Implementation for sending commands.
        /// </summary>
        /// <param name="command">The command to send.</param>
        public override void SendCommand(DeviceCommand command)
        {
            using TcpClient client = new TcpClient();
            client.ReceiveTimeout = 1000;
            client.Connect(_serverIP, _serverPort);

            // Get a client stream for reading and writing.
            NetworkStream stream = client.GetStream();

            byte[] data = TcpPacket.ToArray(command);

            // Send the message to the connected TcpServer. 
            stream.Write(data, 0, data.Length);

            try
            {
                ReadResponse(stream);
            }
            catch (IOException)
            {
                // No response: the receive timeout passed or the connection broke
                _response = new DeviceResponse();
            }

            // Close everything.
            client.Close();
        }

        /// <summary>
        /// Read response from the slave device.
        /// </summary>
        private void ReadResponse(NetworkStream stream)
        {
            ReadPacketStart(stream);
            int length = ReadLength(stream);
            ReadData(stream, length);
            ReadPacketEnd(stream);
        }

        /// <summary>
        /// Read first byte of response from the slave device.
        /// </summary>
        private void ReadPacketStart(NetworkStream stream)
        {
            _bytesRead = stream.Read(_receiveBuffer, 0, 1);
            if (_bytesRead > 0)
            {
                if (_receiveBuffer[0] != DeviceResponse.PACKET_START)
                {
                    // Error: Invalid START byte
                    throw new PacketFormatException("Invalid START byte.");
                }
            }
        }

        /// <summary>
        /// Read data from response from the slave device.
        /// </summary>
        private void ReadData(NetworkStream stream, int length)
        {
            byte[] data = new byte[length];

            _response = new DeviceResponse();

            _bytesRead = stream.ReadAtLeast(data, length, false);

            for (int i = 0; i < _bytesRead; i++)
            {
                _response.Add(data[i]);
            }
        }

        /// <summary>
        /// Read LENGTH from response from the slave device.
        /// </summary>
        private int ReadLength(NetworkStream stream)
        {
            _bytesRead = stream.Read(_receiveBuffer, 0, 1);
            return _receiveBuffer[0];
        }

        /// <summary>
        /// Read last byte of response from the slave device.
        /// </summary>
        private void ReadPacketEnd(NetworkStream stream)
        {
            _bytesRead = stream.Read(_receiveBuffer, 0, 1);

            if (_receiveBuffer[0] != DeviceResponse.PACKET_END)
            {
                // Error: Invalid END byte 
                throw new PacketFormatException("Invalid END byte.");
            }
        }

        /// <summary>
        /// Implementation for sending command from device connected to Base Terminal RJ-45 port.
        /// </summary>
        /// <param name="terminalCommand">The command to send.</param>
        /// <param name="address">Addess of terminal.</param>
        public override void SendTerminalModuleCommand(byte address, TerminalModuleCommandBase terminalCommand)
        {
            SendTerminalModuleCommandCommand command = new SendTerminalModuleCommandCommand(address, terminalCommand);
            SendCommand(command);
        }

        /// <summary>
        /// Start communication thread.
        /// <para>Detect when Base Terminal is connected or disconnected.</para>
        /// </summary>
        public override void StartConnectionMonitor()
        {
            Console.WriteLine("TcpDeviceCommunication.StartConnectionMonitor not implemented.");
        }

        /// <summary>
        /// Stop communication thread.
        /// </summary>
        public override void StopConnectionMonitor()
        {
            Console.WriteLine("TcpDeviceCommunication.StopConnectionMonitor not implemented.");
        }
        #endregion
    }

    /// <summary>
    /// TpcPacket class represents a Packet object used for communicating with the slave device.
    /// When sending the data is always sent as raw binary data.
    /// </summary>
    internal static class TcpPacket
    {
        /// <summary>
        /// Get bytes representing the Packet.
        /// </summary>
        /// <param name="command">The command object to send.</param>
        public static byte[] ToArray(DeviceCommand command)
        {
            ByteList packet = new ByteList();

            byte[] prefix = System.Text.Encoding.ASCII.GetBytes("MPJ6CMD_");
            string dataAsStr = System.BitConverter.ToString(command.ToPacket());
            dataAsStr = dataAsStr.Replace("-", "");
            byte[] packetData = System.Text.Encoding.ASCII.GetBytes(dataAsStr);

            packet.AddRange(prefix);
            packet.AddRange(packetData);

            return (packet.ToArray());
        }
    }
}
