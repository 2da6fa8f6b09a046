/*
 * Uses a WMI query over Win32_USBHub to check whether a device with a given vendor and product ID
 * is currently attached.
 */
using System;
using System.Management;

namespace Jalredex.MPJ6Controller.Hardware.UsbDevices
{
    class UsbDevice
    {
        public static bool IsDeviceConnected(int vid, int pid)
        {
            // Four-digit uppercase hex, so vid 0x1511 and pid 0x43 give "VID_1511&PID_0043",
            // matched as a substring of each DeviceID.
            string vid_pid = String.Format("VID_{0:X04}&PID_{1:X04}", vid, pid);
            using (var searcher = new ManagementObjectSearcher("Select * From Win32_USBHub"))
            {
                using var collection = searcher.Get();
                foreach (var device in collection)
                {
                    string devId = device.GetPropertyValue("DeviceID") as string;
                    // Each management object is disposed as soon as its DeviceID has been read.
                    device.Dispose();
                    if (devId != null)
                    {
                        if (devId.Contains(vid_pid))
                        {
                            // Returning early still disposes the collection and the searcher
                            // through their using blocks.
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
