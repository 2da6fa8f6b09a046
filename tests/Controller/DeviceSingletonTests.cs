using System;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using NortaTra;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// DeviceSingleton is one object per process: its tests run one after another in this collection.
    /// </summary>
    [Collection("DeviceSingleton")]
    public class DeviceSingletonTests
    {
        [Fact]
        public void InitWithNoMainUnitFallsIntoDemoMode()
        {
            Environment.SetEnvironmentVariable("MPJ6_USB_MAINUNIT", null);
            var device = DeviceSingleton.Instance;

            device.Init(new Settings { IsWiFiEnabled = false });

            Assert.False(device.IsConnected);
            Assert.False(device.IsUsbConnectionActive);
            Assert.Equal(ENUM_SIM_INTERPRETATION_MODE.STM_4LANG_2730, device.SimultanousInterpretationMode);
            Assert.Equal(device.NumberOfTerminals, device.StudentTerminals.Count);
            Assert.Equal(2, device.MasterTerminals.Count);
        }
    }
}
