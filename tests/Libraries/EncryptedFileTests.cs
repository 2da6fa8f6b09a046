using MPJ6UtilitiesLibrary;
using System.IO;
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
    }
}
