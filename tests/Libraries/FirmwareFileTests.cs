using MPJ6UtilitiesLibrary;
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace MPJ6Tests.Libraries
{
    public class FirmwareFileTests : IDisposable
    {
        private readonly string _folder = Directory.CreateTempSubdirectory("mpj6fw").FullName;

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// An image larger than one read buffer, half of it compressible so that the package deflates it, its version behind a byte that starts a partial match.
        /// </summary>
        public static byte[] MakeImage(string version, int size = 300000)
        {
            byte[] image = new byte[size];
            new Random(6).NextBytes(image.AsSpan(0, size / 2));
            byte[] marker = Encoding.ASCII.GetBytes("ffirmware version:\t" + version + "\0");
            Array.Fill(image, (byte)0x20, 1000, 10);
            marker.CopyTo(image, size - 5000);
            return image;
        }

        [Fact]
        public void SavedPackageLoadsWithItsImageVersionAndChecksum()
        {
            byte[] image = MakeImage("2.4.1");
            string bin = Path.Combine(_folder, "MPJ6firmware.bin");
            string frw = Path.Combine(_folder, string.Format(FirmwareFile.FIRMWARE_FILE_NAME_FORMAT, "2.4.1"));
            File.WriteAllBytes(bin, image);

            FirmwareFile.Save(frw, bin);
            FirmwareFile firmware = new FirmwareFile();
            firmware.Load(frw);

            Assert.Equal("2.4.1", firmware.Version);
            Assert.Equal(image, firmware.FirmwareBinData);
            Assert.Equal(Convert.ToHexString(SHA256.HashData(image)), FirmwareFile.ComputeSHA256(bin));
            Assert.Equal("2.4.1", FirmwareFile.GetFirmwareVersion(firmware.FirmwareBinData));
        }

        [Fact]
        public void IncompletePackagesAndImagesWithoutVersionAreRefused()
        {
            string noXml = Path.Combine(_folder, "noxml.frw");
            using (ZipArchive zip = ZipFile.Open(noXml, ZipArchiveMode.Create))
            {
                zip.CreateEntry("MPJ6firmware.bin");
            }
            string noBin = Path.Combine(_folder, "nobin.frw");
            using (ZipArchive zip = ZipFile.Open(noBin, ZipArchiveMode.Create))
            {
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry("info.xml").Open()))
                {
                    writer.Write("<MPJ6FirmwareInfo><FileName>MPJ6firmware.bin</FileName><Version>1.0</Version></MPJ6FirmwareInfo>");
                }
            }

            Assert.Throws<FirmwareXmlInfoNotFoundException>(() => new FirmwareFile().Load(noXml));
            Assert.Throws<FirmwareBinaryDataNotFoundException>(() => new FirmwareFile().Load(noBin));
            Assert.Throws<FirmwareVersionNotFoundException>(() => FirmwareFile.GetFirmwareVersion(Encoding.ASCII.GetBytes("no version, the image ends in firm")));
        }
    }
}
