/*
 * Stand-in for the MPJ6 main unit (a device), not a rebuild of it. It keeps a MainUnitState and answers the
 * packets that the NortaTra commands build, each reply shaped as the NortaTra code that reads it expects:
 * Get commands answer RESPONSE_DATA from the state, Set commands change it and answer RESPONSE_ACK,
 * terminal-module commands answer for the modules it has (RESPONSE_TERMINAL_NO_RESPONSE for a missing address),
 * one addressed to all terminals (TERMINAL_ALL) applies to every module and answers as for one present module,
 * other commands RESPONSE_UNKNOWN_CMD. Two listeners on 127.0.0.1:
 * - the TCP port (23, as TcpDeviceCommunication calls it): one command per connection, "MPJ6CMD_" + the packet in hex,
 *   answered by the binary reply 02 len code data... 03;
 * - the raw port for the FTDI stand-in (MPJ6_USB_MAINUNIT=127.0.0.1:port): binary packets both ways, and the
 *   bootloader exchange that MPJ6Bootloader's class comment defines (packets starting with ESC).
 * It prints one line per packet it handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MPJ6UtilitiesLibrary;
using NortaTra;
using static NortaTra.DeviceCommand;

namespace MainUnit
{
    /// <summary>
    /// The main-unit stand-in: Start it, talk to it through the NortaTra links, read its State, Stop it.
    /// </summary>
    public class MainUnitServer
    {
        public const int DEFAULT_TCP_PORT = 23;
        public const int DEFAULT_RAW_PORT = 2300;

        private TcpListener _tcpListener;
        private TcpListener _rawListener;

        public MainUnitState State { get; }

        /// <summary>
        /// Ports actually listened on (useful when Start was given port 0).
        /// </summary>
        public int TcpPort => ((IPEndPoint)_tcpListener.LocalEndpoint).Port;
        public int RawPort => ((IPEndPoint)_rawListener.LocalEndpoint).Port;

        public MainUnitServer(MainUnitState state)
        {
            State = state;
        }

        public void Start(int tcpPort, int rawPort)
        {
            _tcpListener = new TcpListener(IPAddress.Loopback, tcpPort);
            _rawListener = new TcpListener(IPAddress.Loopback, rawPort);
            _tcpListener.Start();
            try
            {
                _rawListener.Start();
            }
            catch (SocketException)
            {
                _tcpListener.Stop();
                throw;
            }

            Accept(_tcpListener, ServeTcp);
            Accept(_rawListener, ServeRaw);
        }

        public void Stop()
        {
            _tcpListener?.Stop();
            _rawListener?.Stop();
        }

        private static void Accept(TcpListener listener, Action<NetworkStream> serve)
        {
            Task.Run(async () =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = await listener.AcceptTcpClientAsync();
                    }
                    catch (Exception)
                    {
                        return; // stopped
                    }

                    _ = Task.Run(() =>
                    {
                        using (client)
                        {
                            try
                            {
                                serve(client.GetStream());
                            }
                            catch (Exception e) when (e is IOException || e is EndOfStreamException || e is SocketException)
                            {
                                // the other side closed the connection
                            }
                        }
                    });
                }
            });
        }

        /// <summary>
        /// One command per connection: "MPJ6CMD_" then 02 len cmd data 03 in hex.
        /// </summary>
        private void ServeTcp(NetworkStream stream)
        {
            byte[] prefix = new byte[8];
            stream.ReadExactly(prefix);
            if (Encoding.ASCII.GetString(prefix) != "MPJ6CMD_" || ReadHex(stream) != PACKET_START)
            {
                return;
            }

            byte[] packet = new byte[ReadHex(stream)];
            for (int i = 0; i < packet.Length; i++)
            {
                packet[i] = ReadHex(stream);
            }

            if (ReadHex(stream) == PACKET_END)
            {
                byte[] reply = Handle("TCP", packet);
                stream.Write(reply);
            }
        }

        private static byte ReadHex(NetworkStream stream)
        {
            byte[] hex = new byte[2];
            stream.ReadExactly(hex);
            return Convert.ToByte(Encoding.ASCII.GetString(hex), 16);
        }

        /// <summary>
        /// Binary packets (02 len cmd data 03) and bootloader packets (ESC ...) until the link closes.
        /// </summary>
        private void ServeRaw(NetworkStream stream)
        {
            Bootloader bootloader = new Bootloader(this);
            int first;
            while ((first = stream.ReadByte()) >= 0)
            {
                if (first == PACKET_START)
                {
                    byte[] packet = new byte[ReadByte(stream)];
                    stream.ReadExactly(packet);
                    if (ReadByte(stream) == PACKET_END)
                    {
                        stream.Write(Handle("USB", packet));
                    }
                }
                else if (first == MPJ6Bootloader.ESC)
                {
                    stream.WriteByte(bootloader.Handle(stream));
                }
            }
        }

        private static byte ReadByte(Stream stream)
        {
            int value = stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)value;
        }

        /// <summary>
        /// Answers one packet (command code and data) with the framed reply 02 len code data... 03.
        /// </summary>
        public byte[] Handle(string link, byte[] packet)
        {
            byte[] answer;
            lock (State)
            {
                try
                {
                    answer = Answer((ENUM_COMMANDS)packet[0], packet.Skip(1).ToArray());
                }
                catch (IndexOutOfRangeException)
                {
                    answer = Code(ENUM_RESPONSES.RESPONSE_INVALID_PARAM);
                }
            }

            Console.WriteLine("{0}: {1} -> {2}", link, BitConverter.ToString(packet), BitConverter.ToString(answer));
            List<byte> reply = new List<byte>() { PACKET_START, (byte)answer.Length };
            reply.AddRange(answer);
            reply.Add(PACKET_END);
            return reply.ToArray();
        }

        private static byte[] Code(ENUM_RESPONSES code) => new byte[] { (byte)code };

        private static byte[] Ack => Code(ENUM_RESPONSES.RESPONSE_ACK);

        private static byte[] Data(IEnumerable<byte> data) => Code(ENUM_RESPONSES.RESPONSE_DATA).Concat(data).ToArray();

        private static byte[] Word(ushort value) => new byte[] { (byte)value, (byte)(value >> 8) };

        private static byte[] Ascii(string text) => Encoding.ASCII.GetBytes(text);

        private byte[] Answer(ENUM_COMMANDS command, byte[] p)
        {
            MainUnitState s = State;
            switch (command)
            {
                case ENUM_COMMANDS.CMD_RESET:
                    s.Resets++;
                    return Ack;
                case ENUM_COMMANDS.CMD_INITIALIZE:
                    s.Initializations++;
                    return Ack;
                case ENUM_COMMANDS.CMD_CONFIGURATION_GET:
                    return GetConfiguration((ENUM_HARDWARE_CONFIG_PARAMS)p[0], p);
                case ENUM_COMMANDS.CMD_CONFIGURATION_SET:
                    return SetConfiguration((ENUM_HARDWARE_CONFIG_PARAMS)p[0], p);
                case ENUM_COMMANDS.CMD_STATUS_GET:
                    return Data(new byte[] { 0 });
                case ENUM_COMMANDS.CMD_TERMINAL_MODULE_COMMAND:
                    return TerminalModuleCommand(p);

                case ENUM_COMMANDS.CMD_TERMINAL_GET:
                    switch (p[0])
                    {
                        case 0: return Data(new[] { s.HeadphonesGroup[p[1]] });
                        case 1: return Data(new[] { s.MicrophoneOn[p[1]] });
                        case 2: return Data(new[] { s.MasterHeadphonesGroup[p[1]] });
                        case 3: return Data(Word(s.MasterMicrophoneGroups[p[1]]));
                    }
                    break;
                case ENUM_COMMANDS.CMD_TERMINAL_SET:
                    switch (p[0])
                    {
                        case 0: s.HeadphonesGroup[p[1]] = p[2]; return Ack;
                        case 1: s.MicrophoneOn[p[1]] = p[2]; return Ack;
                        case 2: s.MasterHeadphonesGroup[p[1]] = p[2]; return Ack;
                        case 3: s.MasterMicrophoneGroups[p[1]] = (ushort)(p[2] | p[3] << 8); return Ack;
                    }
                    break;

                case ENUM_COMMANDS.CMD_AUDIO_GET:
                    switch (p[0])
                    {
                        case 0: return Data(Word(s.AudioInputGroups[p[1]]));
                        case 1: return Data(new[] { s.AudioOutputGroup[p[1]] });
                        case 2: return Data(s.AudioInputVolumes);
                        case 3: return Data(s.AudioInputLevels);
                    }
                    break;
                case ENUM_COMMANDS.CMD_AUDIO_SET:
                    switch (p[0])
                    {
                        case 0: s.AudioInputGroups[p[1]] = (ushort)(p[2] | p[3] << 8); return Ack;
                        case 1: s.AudioOutputGroup[p[1]] = p[2]; return Ack;
                        case 2: Array.Copy(p, 1, s.AudioInputVolumes, 0, s.AudioInputVolumes.Length); return Ack;
                    }
                    break;

                case ENUM_COMMANDS.CMD_AMPLIFIER_GET:
                    switch (p[0])
                    {
                        case 0: return Data(s.AmplifierVolume);
                        case 1: return Data(s.AmplifierInput);
                        case 2: return Data(s.AmplifierTone);
                        case 3:
                        case 4: return Data(new[] { s.AmplifierPowerOn ? (byte)1 : (byte)0 });
                    }
                    break;
                case ENUM_COMMANDS.CMD_AMPLIFIER_SET:
                    byte[] values = p.Skip(1).ToArray();
                    switch (p[0])
                    {
                        case 0: s.AmplifierVolume = values; return Ack;
                        case 1: s.AmplifierInput = values; return Ack;
                        case 2: s.AmplifierTone = values; return Ack;
                        case 4: s.AmplifierPowerOn = (p[1] & 1) != 0; return Ack;
                    }
                    break;

                case ENUM_COMMANDS.CMD_DSP_GET:
                    return Data(s.DspModes);
                case ENUM_COMMANDS.CMD_DSP_SET:
                    s.DspModes = new[] { p[1], p[2] };
                    return Ack;

                case ENUM_COMMANDS.CMD_OUTPUTS_GET:
                    switch (p[0])
                    {
                        case 4: return Data(Word(s.OutputTimeouts[p[1]]));
                        case 6: return Data(new[] { s.Screen });
                        default: return Data(new[] { s.Outputs });
                    }
                case ENUM_COMMANDS.CMD_OUTPUTS_SET:
                    switch (p[0])
                    {
                        case 0: s.Outputs |= p[1]; return Ack;
                        case 1: s.Outputs &= (byte)~p[1]; return Ack;
                        case 2: s.Outputs ^= p[1]; return Ack;
                        case 3: return Ack;
                        case 4: s.OutputTimeouts[p[1]] = (ushort)(p[2] | p[3] << 8); return Ack;
                        case 5: s.Outputs = p[1]; return Ack;
                        case 6: s.Screen = p[1]; return Ack;
                    }
                    break;

                default:
                    return Code(ENUM_RESPONSES.RESPONSE_UNKNOWN_CMD);
            }

            return Code(ENUM_RESPONSES.RESPONSE_UNKNOWN_PARAM);
        }

        private byte[] GetConfiguration(ENUM_HARDWARE_CONFIG_PARAMS param, byte[] p)
        {
            MainUnitState s = State;
            switch (param)
            {
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_BOARDS_TYPES: return Data(s.BoardTypes);
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_SERIAL_NUMBER: return Data(Ascii(s.SerialNumber));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_VERSION: return Data(Ascii(s.FirmwareVersion));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_PROTOCOL_VERSION: return Data(Ascii(s.ProtocolVersion));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_DATETIME:
                    uint seconds = (uint)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds;
                    return Data(BitConverter.GetBytes(seconds));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_POWER_ON_COUNTER: return Data(BitConverter.GetBytes(s.PowerOnCounter));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_OPTIONS: return Data(s.Options);
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_WIFI_SSID_PASSWORD: return Data(Counted(s.WifiSsid, s.WifiPassword));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_LOCAL_IP: return Data(Ascii(s.LocalIP));
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_TERMINALS_TYPE: return Data(new[] { (byte)s.TerminalsType });
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_OEM_INFO: return Data(new byte[32]);
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_CONNECTED_TERMINALS:
                    // p: param, first address, last address, terminal command, expected terminal response
                    ulong flags = 0;
                    List<byte> responses = new List<byte>();
                    for (int address = p[1]; address <= p[2] && address < MainUnitState.ADDRESS_COUNT; address++)
                    {
                        bool present = s.Terminals.ContainsKey((byte)address);
                        flags |= present ? 1UL << address : 0;
                        responses.Add(present ? p[4] : (byte)ENUM_TERMINAL_RESPONSES.TERMINAL_NO_RESPONSE);
                    }
                    return Data(BitConverter.GetBytes(flags).Concat(responses));
            }

            return Code(ENUM_RESPONSES.RESPONSE_UNKNOWN_PARAM);
        }

        private byte[] SetConfiguration(ENUM_HARDWARE_CONFIG_PARAMS param, byte[] p)
        {
            MainUnitState s = State;
            switch (param)
            {
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_OPTIONS:
                    s.Options = p.Skip(1).ToArray();
                    return Ack;
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_WIFI_SSID_PASSWORD:
                    string[] wifi = Uncounted(p, 2);
                    s.WifiSsid = wifi[0];
                    s.WifiPassword = wifi[1];
                    return Ack;
                case ENUM_HARDWARE_CONFIG_PARAMS.HCP_LOCAL_IP:
                    string[] ip = Uncounted(p, 3);
                    s.LocalIP = ip[0];
                    s.Gateway = ip[1];
                    s.Netmask = ip[2];
                    return Ack;
            }

            return Code(ENUM_RESPONSES.RESPONSE_PARAM_NOT_SUPPORTED);
        }

        /// <summary>
        /// Strings each led by its length, as DeviceConfiguration.SetSsidAndPassword and SetLocalIP write them.
        /// </summary>
        private static byte[] Counted(params string[] texts)
        {
            return texts.SelectMany(text => new[] { (byte)text.Length }.Concat(Ascii(text))).ToArray();
        }

        private static string[] Uncounted(byte[] p, int count)
        {
            string[] texts = new string[count];
            int at = 1;
            for (int i = 0; i < count; i++)
            {
                texts[i] = Encoding.ASCII.GetString(p, at + 1, p[at]);
                at += 1 + p[at];
            }
            return texts;
        }

        /// <summary>
        /// p: 0x04, response byte count, address, terminal command, data count, data.
        /// Replies as DeviceConfiguration and the set-address window read them: terminal response code, then for
        /// data replies the data length and the data.
        /// </summary>
        private byte[] TerminalModuleCommand(byte[] p)
        {
            if (p[2] == (byte)ENUM_TERMINALS.TERMINAL_ALL && State.Terminals.Count > 0)
            {
                byte[] reply = null;
                foreach (TerminalModule each in State.Terminals.Values)
                {
                    reply = TerminalModuleCommand(each, p);
                }
                return reply;
            }
            if (!State.Terminals.TryGetValue(p[2], out TerminalModule module))
            {
                return Code(ENUM_RESPONSES.RESPONSE_TERMINAL_NO_RESPONSE);
            }
            return TerminalModuleCommand(module, p);
        }

        private byte[] TerminalModuleCommand(TerminalModule module, byte[] p)
        {
            byte ack = (byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK;
            byte data = (byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_DATA;
            ENUM_TERMINAL_COMMANDS command = (ENUM_TERMINAL_COMMANDS)p[3];
            byte[] values = p.Skip(5).Take(p[4]).ToArray();
            switch (command)
            {
                case ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_FIRMWARE_VERSION:
                    byte[] version = Ascii(module.FirmwareVersion);
                    return Data(new[] { ack, (byte)version.Length }.Concat(version));
                case ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_ADDRESS:
                    return Data(new[] { data, (byte)2, module.OddAddress, module.EvenAddress });
                case ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_ADDRESS:
                    module.OddAddress = values[0];
                    module.EvenAddress = values[1];
                    return Data(new[] { ack });
                case ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_FLAGS:
                    return Data(new[] { data, (byte)TerminalResponseConstants.GET_FLAGS_RESPONSE_LENGTH }
                        .Concat(Setting(module, ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_FLAGS, TerminalResponseConstants.GET_FLAGS_RESPONSE_LENGTH)));
                case ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_VOLUME_LUT:
                    return Data(new[] { data, (byte)1 }.Concat(Setting(module, ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_VOLUME_LUT, 1)));
                case ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_GET_USER_VOLUME_LUT:
                    byte[] lut = Setting(module, ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_USER_VOLUME_LUT, 3 + values[2]).Skip(3).Take(values[2]).ToArray();
                    return Data(new[] { data, (byte)lut.Length }.Concat(lut));
                default:
                    module.Settings[command] = values;
                    return Data(new[] { ack });
            }
        }

        private static byte[] Setting(TerminalModule module, ENUM_TERMINAL_COMMANDS command, int length)
        {
            module.Settings.TryGetValue(command, out byte[] values);
            byte[] padded = new byte[length];
            Array.Copy(values ?? padded, padded, Math.Min(length, (values ?? padded).Length));
            return padded;
        }

        /// <summary>
        /// The unit's side of the bootloader exchange (see MPJ6Bootloader): checks each block and after the end
        /// takes the image's firmware version into the state.
        /// </summary>
        private class Bootloader
        {
            private readonly MainUnitServer _server;
            private MemoryStream _image = new MemoryStream();
            private int _size;
            private int _nextIndex;

            public Bootloader(MainUnitServer server)
            {
                _server = server;
            }

            public byte Handle(Stream stream)
            {
                byte letter = ReadByte(stream);
                bool ok = false;
                lock (_server.State)
                {
                    if (letter == MPJ6Bootloader.CMD_START)
                    {
                        byte[] size = new byte[4];
                        stream.ReadExactly(size);
                        _size = size[0] << 24 | size[1] << 16 | size[2] << 8 | size[3];
                        _image = new MemoryStream();
                        _nextIndex = 0;
                        ok = true;
                        Console.WriteLine("BOOT: start, {0} bytes", _size);
                    }
                    else if (letter == MPJ6Bootloader.CMD_BLOCK)
                    {
                        byte[] header = new byte[4];
                        stream.ReadExactly(header);
                        int index = header[0] << 8 | header[1];
                        byte[] data = new byte[header[2] << 8 | header[3]];
                        stream.ReadExactly(data);
                        byte sum = ReadByte(stream);
                        ok = (index == _nextIndex) && (sum == (byte)data.Sum(b => b)) && !_server.State.RefuseNextBlock;
                        _server.State.RefuseNextBlock = false;
                        if (ok)
                        {
                            _image.Write(data);
                            _nextIndex++;
                        }
                        Console.WriteLine("BOOT: block {0}, {1} bytes -> {2}", index, data.Length, ok ? "ACK" : "NAK");
                    }
                    else if (letter == MPJ6Bootloader.CMD_END)
                    {
                        ok = _image.Length == _size;
                        if (ok)
                        {
                            try
                            {
                                _server.State.FirmwareVersion = FirmwareFile.GetFirmwareVersion(_image.ToArray());
                            }
                            catch (FirmwareVersionNotFoundException)
                            {
                                // an image without a version string: the version stays
                            }
                        }
                        Console.WriteLine("BOOT: end -> {0}, firmware {1}", ok ? "ACK" : "NAK", _server.State.FirmwareVersion);
                    }
                }

                return ok ? MPJ6Bootloader.ACK : MPJ6Bootloader.NAK;
            }
        }
    }
}
