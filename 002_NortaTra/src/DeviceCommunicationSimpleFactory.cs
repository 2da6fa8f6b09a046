/*
 * Turns a transport type into a new DeviceCommunication, passing the optional argument only to the
 * TCP transport.
 */
using System;

namespace NortaTra
{
    public class DeviceCommunicationSimpleFactory
    {
        public static DeviceCommunication Create(DeviceCommunicationType deviceCommunicationType)
        {
            // Passes null, so choosing TCP here hands a null string to TcpDeviceCommunication.
            return Create(deviceCommunicationType, null);
        }

        /// <summary>
        /// COM and Bluetooth throw NotImplementedException, and any unlisted value throws
        /// ArgumentException. For TCP, a non-string obj throws InvalidCastException.
        /// </summary>
        public static DeviceCommunication Create(DeviceCommunicationType deviceCommunicationType, object obj)
        {
            switch (deviceCommunicationType)
            {
                case DeviceCommunicationType.UsbDeviceCommunication:
                    return new UsbDeviceCommunication();
                case DeviceCommunicationType.DummyDeviceCommunication:
                    return new DummyDeviceCommunication();
                case DeviceCommunicationType.ComDeviceCommunication:
                    throw new NotImplementedException("ComDeviceCommunication not implemented");
                case DeviceCommunicationType.BluetoothDeviceCommunication:
                    throw new NotImplementedException("BluetoothDeviceCommunication not implemented");
                case DeviceCommunicationType.TcpDeviceCommunication:
                    return new TcpDeviceCommunication((string)obj);
                default:
                    throw new ArgumentException("Unknown device communication type.");
            }
        }
    }
}
