using MPJ6UtilitiesLibrary;
using System;
using System.IO;
using System.Security.Cryptography;
using Xunit;

namespace MPJ6Tests.Libraries
{
    public class EncryptedFileTests
    {
        public class Sample
        {
            public string Name { get; set; }
        }

        [Fact]
        public void WriteThenReadGivesBackTheObject()
        {
            string path = Path.GetTempFileName();
            EncryptedFile.Write(path, new Sample { Name = "Class 3B" });

            Assert.DoesNotContain("Class 3B", File.ReadAllText(path));
            Assert.Equal("Class 3B", ((Sample)EncryptedFile.Read(path, typeof(Sample))).Name);
            File.Delete(path);
        }

        [Fact]
        public void FileEncryptedInPlaceDecryptsBackWhole()
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory("mpj6enc").FullName, "setup.exe");
            byte[] content = FirmwareFileTests.MakeImage("1.0", 100000);
            File.WriteAllBytes(path, content);
            DateTime written = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(path, written);

            Assert.True(EncryptedFile.EncryptFileAndReplace(path));
            Assert.NotEqual(content, File.ReadAllBytes(path));
            Assert.Equal(written, File.GetLastWriteTimeUtc(path));
            Assert.True(EncryptedFile.DecryptFileAndReplace(path));
            Assert.Equal(content, File.ReadAllBytes(path));
        }

        [Fact]
        public void FailedDecryptionOrEncryptionKeepsTheOriginalFile()
        {
            string path = Path.Combine(Directory.CreateTempSubdirectory("mpj6enc").FullName, "plain.bin");
            byte[] content = { 1, 2, 3, 4, 5 };
            File.WriteAllBytes(path, content);

            Assert.ThrowsAny<CryptographicException>(() => EncryptedFile.DecryptFileAndReplace(path));
            Assert.Equal(content, File.ReadAllBytes(path));
            // held open by another program: the encryption fails
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.False(EncryptedFile.EncryptFileAndReplace(path));
            }
            Assert.Equal(content, File.ReadAllBytes(path));
        }
    }
}
