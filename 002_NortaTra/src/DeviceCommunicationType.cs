/*
 * Lists the transports a device connection can use. 0 is the dummy option, and USB, COM, Bluetooth
 * and TCP are numbered 1 to 4.
 */
namespace NortaTra
{
    public enum DeviceCommunicationType
    {
        DummyDeviceCommunication = 0,

        UsbDeviceCommunication = 1,
        ComDeviceCommunication = 2,
        BluetoothDeviceCommunication = 3,
        TcpDeviceCommunication = 4
    }
}
