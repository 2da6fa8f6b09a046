/*
 * Pairs a Core Audio device with its friendly name, alongside the DirectSound device details it
 * inherits.
 */
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Jalredex.MPJ6Controller.Hardware.AudioDevices
{
    public class AudioDeviceInfo : DirectSoundDeviceInfo
    {
        public int DeviceNumber { get; set; }
        public MMDevice MMDevice { get; set; }
        public string FriendlyName { get; set; }
    }
}
