/*
 * Lists the active Windows Core Audio endpoints for playback (Render) or recording (Capture)
 * through NAudio, and wraps them as AudioDeviceInfo entries sorted by friendly name. Each public
 * call makes a fresh enumeration through GetMMDeviceList, so counts and lists show the devices
 * present at that moment. RemoveFromList then filters a built list by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NAudio.CoreAudioApi;

namespace Jalredex.MPJ6Controller.Hardware.AudioDevices
{
    class AudioDeviceEnumerator
    {
        public static int GetAudioOutputDeviceCount()
        {
            return GetMMDeviceList(DataFlow.Render).Count;
        }

        public static int GetAudioInputDeviceCount()
        {
            return GetMMDeviceList(DataFlow.Capture).Count;
        }

        public static List<AudioDeviceInfo> GetAudioOutputDeviceList()
        {
            var deviceList = new List<AudioDeviceInfo>();

            foreach (var device in GetMMDeviceList(DataFlow.Render))
            {
                var deviceInfo = new AudioDeviceInfo
                {
                    MMDevice = device,
                    FriendlyName = device.FriendlyName
                };
                deviceList.Add(deviceInfo);
            }

            // Sorting uses the default string comparer, so the order does not follow device
            // registration order.
            return deviceList
                .OrderBy(device => device.FriendlyName)
                .ToList();
        }

        public static List<AudioDeviceInfo> GetAudioInputDeviceList()
        {
            var deviceList = new List<AudioDeviceInfo>();

            foreach (var device in GetMMDeviceList(DataFlow.Capture))
            {
                var deviceInfo = new AudioDeviceInfo
                {
                    MMDevice = device,
                    FriendlyName = device.FriendlyName
                };
                deviceList.Add(deviceInfo);
            }

            return deviceList
                .OrderBy(device => device.FriendlyName)
                .ToList();
        }

        /// <summary>
        /// Builds a new list and leaves the input unchanged. A device is dropped when its
        /// FriendlyName contains name as an ordinal, case-sensitive substring, so a name of
        /// "uTRACK24" also removes a device called "Line (uTRACK24)".
        /// </summary>
        public static List<AudioDeviceInfo> RemoveFromList(List<AudioDeviceInfo> audioDevices, string name)
        {
            List<AudioDeviceInfo> newList = new List<AudioDeviceInfo>();

            foreach (var device in audioDevices)
            {
                if(!device.FriendlyName.Contains(name))
                    newList.Add(device);
            }

            return newList;
        }

        protected static List<MMDevice> GetMMDeviceList(DataFlow dataFlow)
        {
            var enumerator = new MMDeviceEnumerator();
            // ToList materialises the endpoint collection before the enumerator is disposed on the
            // next line.
            var deviceList = enumerator.EnumerateAudioEndPoints(dataFlow, DeviceState.Active).ToList();
            enumerator.Dispose();

            return deviceList;
        }
    }
}
