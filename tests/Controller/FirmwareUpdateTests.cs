using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Internet.Updates;
using MPJ6Tests.Libraries;
using MPJ6UtilitiesLibrary;
using NortaTra;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// The update check against the unit's firmware version, and the main-unit firmware update as
    /// MPJ6FirmwareUpdateWindow does it: decrypt and load the .frw, DeviceSingleton.WriteFirmware, events on the caller's thread.
    /// </summary>
    [Collection("MainUnit")]
    public class FirmwareUpdateTests : IDisposable
    {
        private readonly MainUnitFixture _unit;
        private readonly string _folder = Directory.CreateTempSubdirectory("mpj6update").FullName;

        public FirmwareUpdateTests(MainUnitFixture unit)
        {
            _unit = unit;
            DeviceSingleton.Instance.Init(new Settings { IsWiFiEnabled = false });
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Stands for the window's dispatcher: posted callbacks run when the test thread pumps them.
        /// </summary>
        private sealed class QueueContext : SynchronizationContext
        {
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Add(() => d(state));
            }
        }

        [Fact]
        public void UpdateCheckComparesProgramAndUnitVersionsWithTheManifest()
        {
            string program = typeof(UpdateChecker).Assembly.GetName().Version.ToString();
            var files = new Dictionary<string, byte[]>();
            using (var server = new LocalHttpServer(files))
            {
                var checker = new UpdateChecker(server.Url);
                // newer, same and older versions than the program's and the unit's
                foreach (var (application, firmware, newer) in new[] { ("99.0", "99.0", true), (program, _unit.State.FirmwareVersion, false), ("0.1", "0.1", false) })
                {
                    files[UpdateChecker.UpdateInfoFileName] = Encoding.UTF8.GetBytes(
                        "<UpdateInfo><Application><FileName>MPJ6Setup.exe</FileName><Version>" + application + "</Version></Application>" +
                        "<Firmware><FileName>MPJ6.frw</FileName><Version>" + firmware + "</Version></Firmware></UpdateInfo>");

                    checker.CheckUpdateAvailable();

                    Assert.Equal(newer, checker.IsApplicationUpdateAvailable);
                    Assert.Equal(!newer, checker.IsApplicationUpToDate);
                    Assert.Equal(newer, checker.IsFirmwareUpdateAvailable);
                    Assert.Equal(!newer, checker.IsFirmwareUpToDate);
                }
            }
        }

        [Fact]
        public void FirmwarePackageIsWrittenToTheUnitWithEventsOnTheCallersThread()
        {
            string bin = Path.Combine(_folder, "MPJ6firmware.bin");
            string frw = Path.Combine(_folder, "MPJ6.frw");
            File.WriteAllBytes(bin, FirmwareFileTests.MakeImage("1.5.0.0", 8000));
            FirmwareFile.Save(frw, bin);
            EncryptedFile.EncryptFileAndReplace(frw);

            var firmware = new FirmwareFile();
            EncryptedFile.DecryptFileAndReplace(frw);
            firmware.Load(frw);
            Assert.Equal("1.5.0.0", firmware.Version);

            var device = DeviceSingleton.Instance;
            var context = new QueueContext();
            int caller = Environment.CurrentManagedThreadId;
            int progress = 0, maximum = 0, progressAtEnd = -1;
            bool onCaller = true;
            Result? result = null;
            UsbDeviceCommunication.WriteFirmwareProgressChangedHandler onProgress = (p, m) => { progress = p; maximum = m; onCaller &= Environment.CurrentManagedThreadId == caller; };
            UsbDeviceCommunication.WritingFirmwareFinishedHandler onFinished = r => { result = r; progressAtEnd = progress; onCaller &= Environment.CurrentManagedThreadId == caller; };
            device.WriteFirmwareProgressChanged += onProgress;
            device.WritingFirmwareFinished += onFinished;
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                device.WriteFirmware(firmware.FirmwareBinData);
                while (result == null && context.Posted.TryTake(out Action posted, 30000))
                {
                    posted();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
                device.WriteFirmwareProgressChanged -= onProgress;
                device.WritingFirmwareFinished -= onFinished;
            }

            Assert.Equal(Result.Success, result);
            Assert.True(onCaller);
            Assert.Equal((8000 + MPJ6Bootloader.BLOCK_SIZE - 1) / MPJ6Bootloader.BLOCK_SIZE, progressAtEnd);
            device.ReadConfiguration();
            Assert.Equal("1.5.0.0", device.Version);
            Assert.Equal("1.5.0.0", _unit.State.FirmwareVersion);
        }

        [Fact]
        public void PackageThatIsNotAFirmwarePackageIsRefused()
        {
            string frw = Path.Combine(_folder, "MPJ6.frw");
            File.WriteAllBytes(frw, Encoding.ASCII.GetBytes("an installer, not a firmware package"));
            EncryptedFile.EncryptFileAndReplace(frw);

            EncryptedFile.DecryptFileAndReplace(frw);

            Assert.Throws<InvalidDataException>(() => new FirmwareFile().Load(frw));
        }
    }
}
