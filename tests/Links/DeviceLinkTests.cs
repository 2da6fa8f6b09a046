using MainUnit;
using NortaTra;
using NortaTra.DeviceCommands;
using NortaTra.Terminals;
using NortaTra.Terminals.Commands;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace MPJ6Tests.Links
{
    /// <summary>
    /// The NortaTra links and commands against the main-unit stand-in.
    /// </summary>
    [Collection("MainUnit")]
    public class DeviceLinkTests
    {
        private readonly MainUnitFixture _unit;

        public DeviceLinkTests(MainUnitFixture unit)
        {
            _unit = unit;
        }

        private static DeviceCommunication OpenUsb() => DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.UsbDeviceCommunication);

        [Fact]
        public void UsbLinkOpensAndConnects()
        {
            using DeviceCommunication link = OpenUsb();

            Assert.True(link.IsOpen);
            Assert.True(link.IsConnected);
        }

        [Fact]
        public void TcpLinkOpensAndConnects()
        {
            using DeviceCommunication link = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.TcpDeviceCommunication, MainUnitFixture.TcpAddress);

            Assert.True(link.IsOpen);
            Assert.True(link.IsConnected);
        }

        /// <summary>
        /// Runs test with 127.0.0.1:23, where the TCP link calls, freed of the stand-in; starts the stand-in again after.
        /// </summary>
        private void WithoutTheUnitOnTcp(Action test)
        {
            _unit.Server.Stop();
            try
            {
                test();
            }
            finally
            {
                _unit.Server.Start(MainUnitServer.DEFAULT_TCP_PORT, 0);
                Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, _unit.RawAddress);
            }
        }

        [Fact]
        public void TcpLinkOpenedAgainWhileTheUnitRefusesIsNotOpen()
        {
            using DeviceCommunication link = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.TcpDeviceCommunication, MainUnitFixture.TcpAddress);
            Assert.True(link.IsConnected);

            WithoutTheUnitOnTcp(link.Open);

            Assert.False(link.IsOpen);
            Assert.False(link.IsConnected);
        }

        [Fact]
        public void TcpLinkToAUnitThatNeverAnswersIsNotConnected()
        {
            WithoutTheUnitOnTcp(() =>
            {
                TcpListener peer = new TcpListener(IPAddress.Loopback, MainUnitServer.DEFAULT_TCP_PORT);
                peer.Start();
                Task<TcpClient> silent = Task.Run(() =>
                {
                    peer.AcceptTcpClient().Dispose(); // the link's trial connection
                    return peer.AcceptTcpClient(); // the serial-number command, never answered
                });
                try
                {
                    Task<DeviceCommunication> opening = Task.Run(() => DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.TcpDeviceCommunication, MainUnitFixture.TcpAddress));

                    Assert.True(opening.Wait(TimeSpan.FromSeconds(10)));
                    using DeviceCommunication link = opening.Result;
                    Assert.True(link.IsOpen);
                    Assert.False(link.IsConnected);
                }
                finally
                {
                    peer.Stop();
                    if (silent.Wait(TimeSpan.FromSeconds(1)))
                    {
                        silent.Result.Dispose();
                    }
                }
            });
        }

        [Fact]
        public void UsbLinkWithNoDeviceConfiguredIsNotOpen()
        {
            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, null);
            try
            {
                using DeviceCommunication link = OpenUsb();

                Assert.False(link.IsOpen);
                Assert.False(link.IsConnected);
            }
            finally
            {
                Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, _unit.RawAddress);
            }
        }

        [Fact]
        public void ConfigurationIsReadAndAnOptionWrittenOverTcp()
        {
            using DeviceCommunication link = DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.TcpDeviceCommunication, MainUnitFixture.TcpAddress);
            DeviceConfiguration configuration = new DeviceConfiguration();

            configuration.ReadConfiguration(link);
            Assert.Equal(_unit.State.FirmwareVersion, configuration.Version);
            Assert.Equal(_unit.State.SerialNumber, configuration.SerialNumber);
            Assert.Equal(16, configuration.NumberOfTerminals);
            Assert.Equal("2.1.0", configuration.TerminalFirmwareVersion);
            Assert.False(configuration.IsInfraredControlEnabled);

            byte[] options = { 16, 0x08, 0x00, HardwareConfigOpt3_Masks.ENABLE_IR_CONTROL_FLAG_MASK };
            link.SendCommand(new SetConfigurationCommand(ENUM_HARDWARE_CONFIG_PARAMS.HCP_OPTIONS, options));
            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_ACK));

            configuration.ReadConfiguration(link);
            Assert.True(configuration.IsInfraredControlEnabled);
        }

        [Fact]
        public void ConnectedTerminalsAreDetected()
        {
            using DeviceCommunication link = OpenUsb();
            byte[] responses = new byte[42];

            ulong flags = new DeviceConfiguration().ReadConnectedTerminals(link, ref responses);

            Assert.Equal(0xFFFFUL << (int)ENUM_TERMINALS.TERMINAL1, flags); // TERMINAL1..TERMINAL16
            Assert.Equal((byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK, responses[(int)ENUM_TERMINALS.TERMINAL1]);
            Assert.Equal((byte)ENUM_TERMINAL_RESPONSES.TERMINAL_NO_RESPONSE, responses[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
        }

        [Fact]
        public void TerminalIsRoutedToAGroup()
        {
            using DeviceCommunication link = OpenUsb();

            link.SendCommand(new ConnectHeadphonesToGroupCommand(ENUM_TERMINALS.TERMINAL3, (int)ENUM_GROUPS.GROUP2));
            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_ACK));

            link.SendCommand(new GetConnectedHeadphonesGroupCommand(ENUM_TERMINALS.TERMINAL3));
            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_DATA));
            Assert.Equal((byte)ENUM_GROUPS.GROUP2, link.Response.Data[0]);
        }

        [Fact]
        public void AudioInputAndAmplifierVolumesAreSet()
        {
            using DeviceCommunication link = OpenUsb();
            byte[] inputs = { 10, 20, 30, 40, 50, 1, 2, 3 };
            byte[] amplifier = { 30, 30, 20, 20, 25, 0 };

            link.SendCommand(new SetAudioInputsVolumeCommand(inputs));
            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_ACK));
            link.SendCommand(new SetAmplifierVolumeCommand(30, 30, 20, 20, 25, 0));
            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_ACK));

            link.SendCommand(new GetAudioInputsVolumeCommand());
            Assert.Equal(inputs, link.Response.Data.ToArray());
            link.SendCommand(new GetAmplifierVolumeCommand());
            Assert.Equal(amplifier, link.Response.Data.ToArray());
        }

        [Fact]
        public void TerminalModuleCommandReachesAPresentTerminal()
        {
            using DeviceCommunication link = OpenUsb();
            TerminalLedColorMode mode = TerminalLedConstants.MicOn_LedColorMode;

            DeviceResponse response = new TerminalCommandSender(link).SendCommand(ENUM_TERMINALS.TERMINAL2, new SetLedsTerminalModuleCommand(mode));

            Assert.True(response.Is(ENUM_RESPONSES.RESPONSE_DATA));
            Assert.Equal((byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK, response.Data[0]);
            Assert.Equal(new byte[] { mode.B, mode.G, mode.R, (byte)mode.Mode },
                _unit.State.Terminals[(byte)ENUM_TERMINALS.TERMINAL2].Settings[ENUM_TERMINAL_COMMANDS.TERMINAL_CMD_SET_LEDS]);
        }

        [Fact]
        public void TerminalModuleCommandToAMissingTerminalGetsNoResponse()
        {
            using DeviceCommunication link = OpenUsb();

            DeviceResponse response = new TerminalCommandSender(link).SendCommand(ENUM_TERMINALS.TERMINAL30, new AreYouThereTerminalModuleCommand());

            Assert.True(response.Is(ENUM_RESPONSES.RESPONSE_TERMINAL_NO_RESPONSE));
        }

        [Fact]
        public void SoftResetIsAcknowledged()
        {
            using DeviceCommunication link = OpenUsb();
            int resets = _unit.State.Resets;

            link.SendCommand(new ResetCommand());

            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_ACK));
            Assert.Equal(resets + 1, _unit.State.Resets);
        }

        [Fact]
        public void UnknownCommandIsRefused()
        {
            using DeviceCommunication link = OpenUsb();

            link.SendCommand(new DeviceCommand((DeviceCommand.ENUM_COMMANDS)0x50, new ByteList()));

            Assert.True(link.Response.Is(ENUM_RESPONSES.RESPONSE_UNKNOWN_CMD));
        }
    }
}
