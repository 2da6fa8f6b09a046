using FTD2XX_NET;
using System;
using System.Linq;

namespace NortaTra
{
    /// <summary>
    /// USB Device Communication for the MPJ6,
    /// </summary>
    public class UsbDeviceCommunication : DeviceCommunication
    {
        #region Event delegates
        /// <summary>
        /// The delegate used for the WriteFirmwareProgressChanged event.
        /// <para>Progress goes from 0 to maximum.</para>
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="maximum"></param>
        public delegate void WriteFirmwareProgressChangedHandler(int progress, int maximum);

        /// <summary>
        /// The delegate used for the WritingFirmwareFinished event.
        /// </summary>
        /// <param name="result"></param>
        public delegate void WritingFirmwareFinishedHandler(Result result);

        /// <summary>
        /// The WriteFirmwareProgressChanged event allows the caller to track the progress of
        /// writing the firmware to the device.
        /// </summary>
        public event WriteFirmwareProgressChangedHandler WriteFirmwareProgressChanged;

        /// <summary>
        /// The WritingFirmwareFinished event is raised when the firmware process finishes.
        /// </summary>
        public event WritingFirmwareFinishedHandler WritingFirmwareFinished;

        /// <summary>
        /// This method passes up the progress of writing new firmware to the unit.
        /// </summary>
        /// <param name="progress"></param>
        /// <param name="maximum"></param>
        private void WriteFirmwareProgressChangedEvent(int progress, int maximum)
        {
            if (null != WriteFirmwareProgressChanged)
            {
                WriteFirmwareProgressChanged(progress, maximum);
            }
        }

        /// <summary>
        /// This method passes up the firmware result with the result object.
        /// </summary>
        /// <param name="result"></param>
        private void WritingFirmwareFinishedEvent(Result result)
        {
            InitFTDI();

            if (null != WritingFirmwareFinished)
            {
                WritingFirmwareFinished(result);
            }
        }
        #endregion

        #region Const's
        /// <summary>
        /// FTDI Baudrate
        /// </summary>
        private const UInt32 BAUDRATE = 57600;

        /// <summary>
        /// FTDI Data bits (word size)
        /// </summary>
        private const Byte DATA_BITS = 8;

        /// <summary>
        /// FTDI Stop bits
        /// </summary>
        private const Byte STOP_BITS = 0;

        /// <summary>
        /// FTDI Parity 
        /// </summary>
        private const Byte PARITY = 0;

        /// <summary>
        /// FTDI Flow control mask for use with the FT_SetFlowControl function.
        /// </summary>
        private const UInt16 FLOWCONTROL = 0;

        /// <summary>
        /// Expected MPJ6 Manufacturer
        /// </summary>
        public const string MPJ6_USB_MANUFACTURER = "EXAMPLEMAKER";

        /// <summary>
        /// Expected MPJ6 Product Description
        /// </summary>
        public const string MPJ6_USB_DESCRIPTION = "MPJ6 Main Unit";

        /// <summary>
        /// Size of receive buffer
        /// </summary>
        private const int RX_BUFFER_SIZE = 128;
        #endregion

        #region Class Members

        /// <summary>
        /// FTDI device class
        /// </summary>
        private FTDI _ftdi;

        /// <summary>
        /// Number of bytes received.
        /// </summary>
        private UInt32 _bytesRead = 0;

        /// <summary>
        /// Receiver buffer
        /// </summary>
        private byte[] _receiveBuffer = new byte[RX_BUFFER_SIZE];
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UsbDeviceCommunication"/> class.
        /// </summary>
        public UsbDeviceCommunication()
        {
            _ftdi = new FTDI();

            Open();

            if (IsOpen)
            {
                Connect();
            }
        }

        /// <summary>
        /// Use destructor to free computer resources.
        /// </summary>
        ~UsbDeviceCommunication()
        {
            Close();
        }
        #endregion

        #region UsbDeviceCommunication implementation of abstract DeviceCommunication 
        /// <summary>
        /// Close Device Communication.
        /// </summary>
        public override void Close()
        {
            if ((_ftdi != null) && _ftdi.IsOpen)
            {
                _ftdi.Close();
                _isOpen = false;
            }
        }

        /// <summary>
        /// Open Device Communication.
        /// </summary>
        public override void Open()
        {
            if ((_ftdi != null) && _ftdi.IsOpen)
            {
                return; // Already open
            }

            UInt32 devices = GetNumberOfDevices();
            if (devices > 0)
            {
                // Open the FTDI by description.
                OpenByDescription();
            }
        }

        /// <summary>
        /// Get the number of MPJ6 devices connected to the system.
        /// </summary>
        /// <returns>The number of devices.</returns>
        private UInt32 GetNumberOfDevices()
        {
            UInt32 devices = 0;
            FTDI.FT_STATUS status = _ftdi.GetNumberOfDevices(ref devices);
            if (FTDI.FT_STATUS.FT_OK != status)
            {
                // error handle getting devices
                throw new FtdiException("FTDI - Failed to get number of devices (error " + status.ToString() + ").");
            }

            return devices;
        }

        /// <summary>
        /// Open MPJ6 device connected to USB interface by its description.
        /// </summary>
        private void OpenByDescription()
        {
            FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;

            // Open device by description
            status = _ftdi.OpenByDescription(MPJ6_USB_DESCRIPTION);

            if (FTDI.FT_STATUS.FT_OK == status)
            {
                _isOpen = _ftdi.IsOpen;
            }
            else if ((FTDI.FT_STATUS.FT_INVALID_HANDLE == status) ||
                        (FTDI.FT_STATUS.FT_DEVICE_NOT_FOUND == status))
            {
                // Device not present
                _isOpen = false;
            }
            else
            {
                // Error: Failed to open device
                throw new FtdiException("FTDI - Failed to open device (error " + status.ToString() + ").");
            }
        }

        /// <summary>
        /// Initiate connection to base umit.
        /// <para>Sets communication properties for FTDI device and sends serial number
        /// command to device.</para>
        /// </summary>
        public override void Connect()
        {
            InitFTDI();

            // send Get Serial Number command and wait for response to confirm connection to device
            SendCommand(new GetSerialNumberCommand());
            if (Response.Is(ENUM_RESPONSES.RESPONSE_DATA))
            {
                _isConnected = true;
            }
            else
            {
                _isConnected = false;
            }
        }

        /// <summary>
        /// Init FTDI for MPJ6 requirements.
        /// </summary>
        private void InitFTDI()
        {
            FTDI.FT_STATUS status = FTDI.FT_STATUS.FT_OK;

            // Set up device data parameters
            if (_ftdi.IsOpen)
            {
                // Set Baud rate to 57600
                status = _ftdi.SetBaudRate(BAUDRATE);
                if (FTDI.FT_STATUS.FT_OK != status)
                {
                    // error handle setting baud rate
                    throw new FtdiException("FTDI - Failed to set Baud rate (error " + status.ToString() + ").");
                }

                // Set data characteristics - Data bits, Stop bits, Parity
                status = _ftdi.SetDataCharacteristics(DATA_BITS, STOP_BITS, PARITY);
                if (FTDI.FT_STATUS.FT_OK != status)
                {
                    // error handle setting data characteristics
                    throw new FtdiException("FTDI - Failed to set data characteristics (error " + status.ToString() + ").");
                }

                // Set flow control - no flow control
                status = _ftdi.SetFlowControl(FLOWCONTROL, 0x11, 0x13);
                if (FTDI.FT_STATUS.FT_OK != status)
                {
                    // error handle setting flow control
                    throw new FtdiException("FTDI - Failed to set flow control (error " + status.ToString() + ").");
                }

                // Set read timeout to 1 second, write timeout to 1 second
                status = _ftdi.SetTimeouts(1000, 1000);
                if (FTDI.FT_STATUS.FT_OK != status)
                {
                    // error handle setting timeouts
                    throw new FtdiException("FTDI - Failed to set timeouts (error " + status.ToString() + ").");
                }
            }
        }

        /// <summary>
        /// Implementation for sending commands.
        /// </summary>
        /// <param name="command">The command to send.</param>
        public override void SendCommand(DeviceCommand command)
        {
            if ((_ftdi != null) && _ftdi.IsOpen)
            {
                UInt32 bytesWritten = 0;

                byte[] packet = command.ToPacket();

                _ftdi.Write(packet, packet.Length, ref bytesWritten);

                ReadResponse();
            }
        }

        /// <summary>
        /// Read response from the slave device.
        /// </summary>
        private void ReadResponse()
        {
            uint bytesAvailable = 0;
            _ftdi.GetRxBytesAvailable(ref bytesAvailable);

            ReadPacketStart();
            uint length = ReadLength();
            ReadData(length);
            ReadPacketEnd();
        }

        /// <summary>
        /// Read first byte of response from the slave device.
        /// </summary>
        private void ReadPacketStart()
        {
            // Used to see how many times we read and did not get the start command.  If we never
	        // get the start character then we could get stuck so we need to bail it we exceed the max tries.

	        for (int i = 10; i > 0; i--)
	        { 
		        _ftdi.Read(_receiveBuffer, 1, ref _bytesRead);
		        if (_bytesRead > 0)
		        {	
			        if (_receiveBuffer[0] == DeviceResponse.PACKET_START)
			        {
				        break;   // Got the start character so continue on.
			        }
		        }
	        }

            if ((_bytesRead > 0) &&
                (_receiveBuffer[0] != DeviceResponse.PACKET_START))
            {
                // Error: bytes came but no START byte within the tries
                throw new PacketFormatException(string.Format(
                    "Invalid START byte ({0:X02}).", _receiveBuffer[0]));
            }
        }

        /// <summary>
        /// Read data from response from the slave device.
        /// </summary>
        private void ReadData(uint length)
        {
            Byte[] data = new byte[length];

            _response = new DeviceResponse();

            _ftdi.Read(data, length, ref _bytesRead);

            for (int i = 0; i < _bytesRead; i++)
            {
                _response.Add(data[i]);
            }
        }

        /// <summary>
        /// Read LENGTH from response from the slave device.
        /// </summary>
        private uint ReadLength()
        {
            _ftdi.Read(_receiveBuffer, 1, ref _bytesRead);

            return _receiveBuffer[0];
        }

        /// <summary>
        /// Read last byte of response from the slave device.
        /// </summary>
        private void ReadPacketEnd()
        {
            _ftdi.Read(_receiveBuffer, 1, ref _bytesRead);

            if ((_bytesRead > 0) &&
                (_receiveBuffer[0] != DeviceResponse.PACKET_END))
            {
                // Error: Invalid END byte
                // guard with if (_bytesRead > 0) because we want to read past the data in the 
                // case of an empty response.
                throw new PacketFormatException(string.Format(
                    "Invalid END byte ({0:X02}).", _receiveBuffer[0]));
            }
        }

        /// <summary>
        /// Implementation for sending command from device connected to Base Terminal RJ-45 port.
        /// </summary>
        /// <param name="terminalCommand">The command to send.</param>
        /// <param name="address">Addess of terminal.</param>
        public override void SendTerminalModuleCommand(byte address, Terminals.Commands.TerminalModuleCommandBase terminalCommand)
        {
            SendTerminalModuleCommandCommand command = new SendTerminalModuleCommandCommand(address, terminalCommand);
            SendCommand(command);
        }

        /// <summary>
        /// USB Connection monitor is not implemented.
        /// </summary>
        public override void StartConnectionMonitor()
        {
        }

        /// <summary>
        /// USB Connection monitor is not implemented.
        /// </summary>
        public override void StopConnectionMonitor()
        {
        }
        #endregion

        /// <summary>
        /// Write new firmware data to the Base Terminal unit.
        /// </summary>
        /// <param name="binData">Binary data of new firmware.</param>
        public void WriteFirmware(byte[] binData)
        {
            MPJ6Bootloader bootloader = new MPJ6Bootloader(_ftdi);

            bootloader.InitFTDI();
            bootloader.WriteFirmwareProgressChanged += new MPJ6Bootloader.WriteFirmwareProgressChangedHandler(WriteFirmwareProgressChangedEvent);
            bootloader.WritingFirmwareFinished += new MPJ6Bootloader.WritingFirmwareFinishedHandler(WritingFirmwareFinishedEvent);
            bootloader.WriteFirmware(binData);
        }
    }
}
