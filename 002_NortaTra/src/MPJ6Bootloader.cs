using FTD2XX_NET;
using System;
using System.Threading;

namespace NortaTra
{
    /// <summary>
    /// Writes a new firmware image to the main unit through its bootloader over the FTDI (USB) link.
    /// <para>The block exchange: every packet starts with ESC (0x1B) and a letter, numbers are big-endian,
    /// and the unit answers each packet with one byte, ACK (0x06) or NAK (0x15).</para>
    /// <para>1. Start:  1B 'B' size(4)                          - size of the whole image.</para>
    /// <para>2. Block:  1B 'D' index(2) count(2) data(count) sum(1) - sum is the low byte of the sum of the data bytes;
    /// blocks are BLOCK_SIZE bytes, the last one may be shorter, index counts from 0.</para>
    /// <para>3. End:    1B 'E'                                  - the unit checks that it got the whole image and takes it.</para>
    /// <para>No answer within the read timeout, or a NAK, ends the update with Result.Failed.</para>
    /// </summary>
    public class MPJ6Bootloader
    {
        #region Event delegates
        /// <summary>
        /// The delegate used for the WriteFirmwareProgressChanged event.
        /// </summary>
        /// <param name="progress">Blocks written so far.</param>
        /// <param name="maximum">Number of blocks of the image.</param>
        public delegate void WriteFirmwareProgressChangedHandler(int progress, int maximum);

        /// <summary>
        /// The delegate used for the WritingFirmwareFinished event.
        /// </summary>
        /// <param name="result"></param>
        public delegate void WritingFirmwareFinishedHandler(Result result);

        /// <summary>
        /// Raised after each block the unit accepted.
        /// </summary>
        public event WriteFirmwareProgressChangedHandler WriteFirmwareProgressChanged;

        /// <summary>
        /// Raised once when the update ends, with its result.
        /// </summary>
        public event WritingFirmwareFinishedHandler WritingFirmwareFinished;
        #endregion

        #region Const's
        public const byte ESC = 0x1B;
        public const byte CMD_START = (byte)'B';
        public const byte CMD_BLOCK = (byte)'D';
        public const byte CMD_END = (byte)'E';
        public const byte ACK = 0x06;
        public const byte NAK = 0x15;

        /// <summary>
        /// Size of one firmware block.
        /// </summary>
        public const int BLOCK_SIZE = 128;

        private const uint BAUDRATE = 57600;
        private const uint READ_TIMEOUT = 3000;
        #endregion

        #region Class Members
        private FTDI _ftdi;
        private SynchronizationContext _context;
        #endregion

        public MPJ6Bootloader(FTDI ftdi)
        {
            _ftdi = ftdi;
        }

        /// <summary>
        /// Init FTDI for the bootloader.
        /// </summary>
        public void InitFTDI()
        {
            if (_ftdi.IsOpen)
            {
                _ftdi.SetBaudRate(BAUDRATE);
                _ftdi.SetDataCharacteristics(FTDI.FT_DATA_BITS.FT_BITS_8, FTDI.FT_STOP_BITS.FT_STOP_BITS_1, FTDI.FT_PARITY.FT_PARITY_NONE);
                _ftdi.SetFlowControl(FTDI.FT_FLOW_CONTROL.FT_FLOW_NONE, 0x11, 0x13);
                _ftdi.SetTimeouts(READ_TIMEOUT, READ_TIMEOUT);
            }
        }

        /// <summary>
        /// Writes the image on a worker thread; the events are raised on the caller's SynchronizationContext when it has one.
        /// </summary>
        /// <param name="binData">Binary data of new firmware.</param>
        public void WriteFirmware(byte[] binData)
        {
            _context = SynchronizationContext.Current;

            Thread worker = new Thread(() =>
            {
                Result result = WriteBlocks(binData);
                Raise(() => WritingFirmwareFinished?.Invoke(result));
            });
            worker.IsBackground = true;
            worker.Start();
        }

        private Result WriteBlocks(byte[] binData)
        {
            int blocks = (binData.Length + BLOCK_SIZE - 1) / BLOCK_SIZE;
            int size = binData.Length;

            if (!Send(new byte[] { ESC, CMD_START, (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size }))
            {
                return Result.Failed;
            }

            for (int index = 0; index < blocks; index++)
            {
                int count = Math.Min(BLOCK_SIZE, size - index * BLOCK_SIZE);
                ByteList packet = new ByteList() { ESC, CMD_BLOCK, (byte)(index >> 8), (byte)index, (byte)(count >> 8), (byte)count };
                byte sum = 0;
                for (int i = 0; i < count; i++)
                {
                    byte data = binData[index * BLOCK_SIZE + i];
                    packet.Add(data);
                    sum += data;
                }
                packet.Add(sum);

                if (!Send(packet.ToArray()))
                {
                    return Result.Failed;
                }

                int written = index + 1;
                Raise(() => WriteFirmwareProgressChanged?.Invoke(written, blocks));
            }

            return Send(new byte[] { ESC, CMD_END }) ? Result.Success : Result.Failed;
        }

        /// <summary>
        /// Sends one packet and waits for the unit's answer.
        /// </summary>
        /// <returns>True when the unit acknowledged the packet.</returns>
        private bool Send(byte[] packet)
        {
            uint bytesWritten = 0;
            uint bytesRead = 0;
            byte[] answer = new byte[1];

            if ((FTDI.FT_STATUS.FT_OK != _ftdi.Write(packet, packet.Length, ref bytesWritten)) ||
                (FTDI.FT_STATUS.FT_OK != _ftdi.Read(answer, 1, ref bytesRead)))
            {
                return false;
            }

            return (bytesRead == 1) && (answer[0] == ACK);
        }

        private void Raise(Action action)
        {
            if (_context != null)
            {
                _context.Post(state => action(), null);
            }
            else
            {
                action();
            }
        }
    }
}
