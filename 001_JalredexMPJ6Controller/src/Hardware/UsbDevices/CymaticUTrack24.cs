/*
 * Identifiers for one USB audio interface: its vendor and product IDs, in the form
 * IsDeviceConnected takes, and one name shared by its input and output endpoints.
 */
using System.Management;

namespace Jalredex.MPJ6Controller.Hardware.UsbDevices
{
    class CymaticUTrack24
    {
        //Usb VID:PID
        public const int DEV_VID = 0x1511;
        public const int DEV_PID = 0x43;

        public static readonly string InputDeviceName = "uTRACK24";
        public static readonly string OutputDeviceName = "uTRACK24";
    }
}
