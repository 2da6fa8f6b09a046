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
    }
}
