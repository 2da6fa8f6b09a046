using System;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using MainUnit;
using NortaTra;
using NortaTra.DeviceCommands;
using NortaTra.Terminals.Commands;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// The info popup, the start page's soft reset and the admin, service and manufacturer panels, through DeviceSingleton
    /// against the main-unit stand-in (over USB). Tests that change the unit's options or modules put them back.
    /// </summary>
    [Collection("MainUnit")]
    public class AdminDeviceTests
    {
        private readonly MainUnitFixture _unit;
        private readonly DeviceSingleton _device = DeviceSingleton.Instance;

        public AdminDeviceTests(MainUnitFixture unit)
        {
            _unit = unit;
            _device.Init(new Settings { IsWiFiEnabled = false });
        }

        private void WithOptionsRestored(Action action)
        {
            byte[] options = (byte[])_unit.State.Options.Clone();
            try
            {
                action();
            }
            finally
            {
                lock (_unit.State)
                {
                    _unit.State.Options = options;
                }
                _device.ReadConfiguration();
            }
        }

        [Fact]
        public void InfoPopupShowsTheTerminalTypeAndFirmware()
        {
            Assert.Equal(_unit.State.Terminals[(byte)ENUM_TERMINALS.TERMINAL1].FirmwareVersion, _device.TerminalFirmwareVersion);
            Assert.False(string.IsNullOrEmpty(_device.TerminalsTypeText));
        }

        [Fact]
        public void SoftResetReachesTheUnit()
        {
            int before = _unit.State.Initializations;

            _device.SoftReset();

            Assert.Equal(before + 1, _unit.State.Initializations);
        }

        [Fact]
        public void AdminSettingsWriteTheVolumeAndNetworkToTheUnit()
        {
            _device.SetAudioInputVolume(ENUM_AUDIO_INPUTS.AUDIO_INPUT1, AudioInputsConstants.AUDIO_INPUT_VOLUME_MAX);
            _device.WriteWiFiSettings("lab", "secret12");
            _device.WriteNetworkSettings("127.0.0.1", "127.0.0.254", "255.255.255.0");

            lock (_unit.State)
            {
                Assert.Equal(AudioInputsConstants.AUDIO_INPUT_VOLUME_RANGE, _unit.State.AudioInputVolumes[0]);
                Assert.Equal("lab", _unit.State.WifiSsid);
                Assert.Equal("127.0.0.1", _unit.State.LocalIP);
            }
        }

        [Fact]
        public void WiFiSettingsOfAUnitWithoutWiFiModuleAreNotSupported()
        {
            byte boards = _unit.State.BoardTypes[0];
            try
            {
                _unit.State.BoardTypes[0] = (byte)(boards & ~0x80);
                _device.ReadConfiguration();

                Assert.Throws<NotSupportedException>(() => _device.WriteWiFiSettings("lab", "secret12"));
            }
            finally
            {
                _unit.State.BoardTypes[0] = boards;
                _device.ReadConfiguration();
            }
        }

        [Fact]
        public void ServicePanelWritesTheSyncSerialSpeedAndDetectsTerminals()
        {
            WithOptionsRestored(() =>
            {
                _device.Configuration.SyncSerialSpeed = ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_EXTRA_LOW2;
                _device.WriteConfiguration(_device.Configuration);
                _device.ReadConfiguration();

                Assert.Equal(ENUM_SYNC_SERIAL_SPEED.SYNC_SERIAL_SPEED_EXTRA_LOW2, _device.Configuration.SyncSerialSpeed);
            });

            var answer = new byte[42];
            _device.ReadConnectedTerminals(ref answer);

            Assert.Equal((byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_ACK, answer[(int)ENUM_TERMINALS.TERMINAL1]);
            Assert.Equal((byte)ENUM_TERMINAL_RESPONSES.TERMINAL_NO_RESPONSE, answer[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
        }

        [Fact]
        public void SetTerminalAddressWritesAndReadsTheModuleAddress()
        {
            var sender = _device.TerminalCommandSender;
            TerminalModule module = _unit.State.Terminals[(byte)ENUM_TERMINALS.TERMINAL_SERVICE];

            sender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, new EnterProgrammingModeTerminalModuleCommand());
            sender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, new SetAddressTerminalModuleCommand(ENUM_TERMINALS.TERMINAL5, ENUM_TERMINALS.TERMINAL6));
            sender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, new ExitProgrammingModeTerminalModuleCommand());
            DeviceResponse answer = sender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, new GetAddressTerminalModuleCommand());

            Assert.Equal((byte)ENUM_TERMINALS.TERMINAL5, module.OddAddress);
            Assert.Equal(ENUM_RESPONSES.RESPONSE_DATA, answer.Code);
            Assert.Equal((byte)ENUM_TERMINAL_RESPONSES.TERMINAL_RES_DATA, answer.Data[0]);
            Assert.Equal((byte)ENUM_TERMINALS.TERMINAL6, answer.Data[3]);

            module.OddAddress = module.EvenAddress = (byte)ENUM_TERMINALS.TERMINAL_NONE;
        }

        [Fact]
        public void TerminalAddressNobodyAnswersGivesNoData()
        {
            var terminals = _unit.State.Terminals;
            TerminalModule module = terminals[(byte)ENUM_TERMINALS.TERMINAL_SERVICE];
            try
            {
                lock (_unit.State)
                {
                    terminals.Remove((byte)ENUM_TERMINALS.TERMINAL_SERVICE);
                }

                DeviceResponse answer = _device.TerminalCommandSender.SendCommand(ENUM_TERMINALS.TERMINAL_SERVICE, new GetAddressTerminalModuleCommand());

                Assert.Equal(ENUM_RESPONSES.RESPONSE_TERMINAL_NO_RESPONSE, answer.Code);
            }
            finally
            {
                lock (_unit.State)
                {
                    terminals[(byte)ENUM_TERMINALS.TERMINAL_SERVICE] = module;
                }
            }
        }

        [Fact]
        public void ManufacturerPanelWritesTheInterpretationModeAndDebug()
        {
            WithOptionsRestored(() =>
            {
                _device.Configuration.SimultaneousInterpretationMode = ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930;
                _device.Configuration.IsDebugOnUsart2Enabled = true;
                _device.WriteConfiguration(_device.Configuration);
                _device.ReadConfiguration();

                Assert.Equal(ENUM_SIM_INTERPRETATION_MODE.STM_2LANG_2930, _device.SimultanousInterpretationMode);
                Assert.True(_device.Configuration.IsDebugOnUsart2Enabled);
            });
        }
    }
}
