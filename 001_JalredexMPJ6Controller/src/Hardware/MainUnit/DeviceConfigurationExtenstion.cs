/*
 * Adds settable copies of three device settings to the base DeviceConfiguration.
 */
using System.Linq;
using NortaTra;
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
    public class DeviceConfigurationExtenstion : DeviceConfiguration
    {
        public ENUM_SYNC_SERIAL_SPEED SyncSerialSpeed { get; set; }
        public ENUM_SIM_INTERPRETATION_MODE SimultaneousInterpretationMode { get; set; }
        public bool IsDebugOnUsart2Enabled { get; set; }

        /// <summary>
        /// Read configuration Bytes from the device
        /// </summary>
        /// <param name="deviceCommunication">DeviceComunication instance</param>
        internal static void Read(DeviceCommunication deviceCommunication, DeviceConfigurationExtenstion configuration)
        {
            // Fills the base configuration from the device first; the copies below read whatever
            // that call stored.
            configuration.ReadConfiguration(deviceCommunication);

            // The cast makes the next lines read the base class's members rather than the
            // same-named properties declared here, which they hide. Note that the base spells the
            // interpretation mode property SimultanousInterpretationMode.
            DeviceConfiguration state = (DeviceConfiguration)configuration;

            configuration.SyncSerialSpeed = state.SyncSerialSpeed;
            configuration.SimultaneousInterpretationMode = state.SimultanousInterpretationMode;
            configuration.IsDebugOnUsart2Enabled = state.IsDebugOnUsart2Enabled;
        }
    }
}
