/*
 * Exposes the selected audio input, read and write, as a value of a device-command enumeration.
 */
using NortaTra.DeviceCommands;

namespace Jalredex.MPJ6Controller.Hardware.MainUnit
{
	interface ISelectedAudioInput
	{
        ENUM_AUDIO_INPUTS SelectedAudioInputCode { get; set; }
	}
}
