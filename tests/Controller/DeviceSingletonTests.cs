using System;
using System.Linq;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using NortaTra;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// DeviceSingleton is one object per process: its tests run one after another in the main-unit collection.
    /// </summary>
    [Collection("MainUnit")]
    public class DeviceSingletonTests
    {
        private readonly MainUnitFixture _unit;

        public DeviceSingletonTests(MainUnitFixture unit)
        {
            _unit = unit;
        }

        [Fact]
        public void InitWithNoMainUnitFallsIntoDemoMode()
        {
            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, null);
            var device = DeviceSingleton.Instance;

            try
            {
                device.Init(new Settings { IsWiFiEnabled = false });
            }
            finally
            {
                Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, _unit.RawAddress);
            }

            Assert.False(device.IsConnected);
            Assert.False(device.IsUsbConnectionActive);
            Assert.Equal(ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730, device.SimultanousInterpretationMode);
            Assert.Equal(device.NumberOfTerminals, device.StudentTerminals.OfType<StudentTerminal>().Count());
            Assert.Equal(4, device.StudentTerminals.OfType<InterpreterTerminal>().Count());
            Assert.Equal(2, device.MasterTerminals.Count);
        }

        [Fact]
        public void InitOverUsbReadsTheSerialNumberAndVersion()
        {
            var device = DeviceSingleton.Instance;

            device.Init(new Settings { IsWiFiEnabled = false });

            Assert.True(device.IsUsbConnectionActive);
            Assert.Equal(_unit.State.SerialNumber, device.SerialNumber);
            Assert.Equal(_unit.State.FirmwareVersion, device.Version);
        }

        [Fact]
        public void InitOverTcpReadsTheSerialNumberAndVersion()
        {
            Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, null);
            var device = DeviceSingleton.Instance;

            try
            {
                device.Init(new Settings { IsWiFiEnabled = true, NetworkLocalIP = MainUnitFixture.TcpAddress });
            }
            finally
            {
                Environment.SetEnvironmentVariable(FTD2XX_NET.FTDI.MAINUNIT_VARIABLE, _unit.RawAddress);
            }

            Assert.True(device.IsConnected);
            Assert.False(device.IsUsbConnectionActive);
            Assert.Equal(_unit.State.SerialNumber, device.SerialNumber);
            Assert.Equal(_unit.State.FirmwareVersion, device.Version);
        }

        [Fact]
        public void MasterTerminalMicReachesTheUnit()
        {
            var device = DeviceSingleton.Instance;
            device.Init(new Settings { IsWiFiEnabled = false });

            device.SetMasterTerminalMicOn(ENUM_TERMINALS.TERMINAL_MASTER1, 0x0005);

            lock (_unit.State)
            {
                Assert.Equal(0x0005, _unit.State.MasterMicrophoneGroups[(int)ENUM_TERMINALS.TERMINAL_MASTER1]);
            }
        }
    }
}
