using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Jalredex.MPJ6Controller.Internet.Updates;
using MPJ6UtilitiesLibrary;
using Xunit;

namespace MPJ6Tests.Controller
{
    [Collection("MainUnit")]
    public class UpdateTests
    {
        private const string Manifest =
            "<UpdateInfo>" +
            "<Application><FileName>MPJ6Setup.exe</FileName><Version>99.0.0.0</Version><SHA256>00</SHA256></Application>" +
            "<Firmware><FileName>MPJ6.frw</FileName><Version>1.4.2.3</Version><SHA256>00</SHA256></Firmware>" +
            "</UpdateInfo>";

        private static readonly byte[] UpdateFile = Encoding.ASCII.GetBytes("update file contents");

        private static LocalHttpServer Serve()
        {
            return new LocalHttpServer(new Dictionary<string, byte[]>
            {
                { UpdateChecker.UpdateInfoFileName, Encoding.UTF8.GetBytes(Manifest) },
                { "MPJ6Setup.exe", UpdateFile },
                { "MPJ6.frw", UpdateFile },
            });
        }

        private static string Sha256Of(byte[] content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, content);
            string sha256 = FirmwareFile.ComputeSHA256(path);
            File.Delete(path);
            return sha256;
        }

        [Fact]
        public void UpdateCheckReadsTheManifestAndFindsTheNewerApplication()
        {
            using (var server = Serve())
            {
                var checker = new UpdateChecker(server.Url);
                checker.CheckUpdateAvailable();

                Assert.True(checker.IsApplicationUpdateAvailable);
                Assert.False(checker.IsApplicationUpToDate);
                Assert.Equal("MPJ6Setup.exe", checker.ApplicationUpdateFileName);
                Assert.Equal("1.4.2.3", checker.UpdateInfo.Firmware.Version);
            }
        }

        [Fact]
        public void UpdateCheckWithoutServerThrowsWebException()
        {
            var checker = new UpdateChecker("http://127.0.0.1:" + LocalHttpServer.FreePort() + "/");

            Assert.Throws<WebException>(() => checker.CheckUpdateAvailable());
        }

        [Fact]
        public void FirmwareDownloaderKeepsAFileWhoseSha256Matches()
        {
            using (var server = Serve())
            {
                var downloader = new FirmwareDownloader(server.Url);

                Assert.True(downloader.DownloadFirmware("MPJ6.frw", Sha256Of(UpdateFile)));
                Assert.Equal(UpdateFile, File.ReadAllBytes(downloader.DownloadedFirmwareUpdateFilePath));
                File.Delete(downloader.DownloadedFirmwareUpdateFilePath);
            }
        }

        [Fact]
        public void FirmwareDownloaderRefusesAFileWhoseSha256Differs()
        {
            using (var server = Serve())
            {
                var downloader = new FirmwareDownloader(server.Url);

                Assert.Throws<InvalidDataException>(() => downloader.DownloadFirmware("MPJ6.frw", Sha256Of(new byte[] { 1 })));
                Assert.Null(downloader.DownloadedFirmwareUpdateFilePath);
            }
        }

        [Fact]
        public void ApplicationDownloaderRefusesAFileWhoseSha256Differs()
        {
            using (var server = Serve())
            {
                var downloader = new ApplicationDownloader(server.Url);

                Assert.Throws<InvalidChecksumException>(() => downloader.DownloadApplication("MPJ6Setup.exe", Sha256Of(new byte[] { 1 })));
                Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "MPJ6Setup.exe")));
            }
        }
    }
}
