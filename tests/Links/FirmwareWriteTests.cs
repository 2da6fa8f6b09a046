using NortaTra;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace MPJ6Tests.Links
{
    /// <summary>
    /// UsbDeviceCommunication.WriteFirmware through MPJ6Bootloader to the main-unit stand-in.
    /// </summary>
    [Collection("MainUnit")]
    public class FirmwareWriteTests
    {
        private readonly MainUnitFixture _unit;

        public FirmwareWriteTests(MainUnitFixture unit)
        {
            _unit = unit;
        }

        private static byte[] Image()
        {
            return Enumerable.Repeat((byte)0x5A, 1000).Concat(Encoding.ASCII.GetBytes("firmware version:\t1.2.3\0"))
                .Concat(Enumerable.Repeat((byte)0xA5, 300)).ToArray();
        }

        /// <summary>
        /// Writes the image with no SynchronizationContext, so the events come in order on the worker thread.
        /// </summary>
        private static Result Write(UsbDeviceCommunication link, byte[] image, out int progress, out int maximum)
        {
            int lastProgress = 0, lastMaximum = 0;
            Result result = Result.Failed;
            using ManualResetEventSlim finished = new ManualResetEventSlim();
            link.WriteFirmwareProgressChanged += (p, m) => { lastProgress = p; lastMaximum = m; };
            link.WritingFirmwareFinished += r => { result = r; finished.Set(); };

            SynchronizationContext.SetSynchronizationContext(null);
            link.WriteFirmware(image);

            Assert.True(finished.Wait(30000));
            progress = lastProgress;
            maximum = lastMaximum;
            return result;
        }

        [Fact]
        public void FirmwareIsWrittenAndItsVersionReadBack()
        {
            using UsbDeviceCommunication link = (UsbDeviceCommunication)DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.UsbDeviceCommunication);
            byte[] image = Image();

            Result result = Write(link, image, out int progress, out int maximum);

            Assert.Equal(Result.Success, result);
            Assert.Equal((image.Length + MPJ6Bootloader.BLOCK_SIZE - 1) / MPJ6Bootloader.BLOCK_SIZE, maximum);
            Assert.Equal(maximum, progress);
            DeviceConfiguration configuration = new DeviceConfiguration();
            configuration.ReadConfiguration(link);
            Assert.Equal("1.2.3", configuration.Version);
        }

        [Fact]
        public void RefusedBlockEndsTheUpdateAsFailed()
        {
            using UsbDeviceCommunication link = (UsbDeviceCommunication)DeviceCommunicationSimpleFactory.Create(DeviceCommunicationType.UsbDeviceCommunication);
            string version = _unit.State.FirmwareVersion;
            _unit.State.RefuseNextBlock = true;

            Result result = Write(link, Image(), out int progress, out int maximum);

            Assert.Equal(Result.Failed, result);
            Assert.Equal(0, progress);
            Assert.Equal(version, _unit.State.FirmwareVersion);
        }
    }
}
