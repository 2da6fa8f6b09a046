using System;
using System.Data;
using System.IO;
using System.Linq;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Data.Databases.ClassGroups;
using Jalredex.MPJ6Controller.FileSystem;
using Jalredex.MPJ6Controller.Gui.Controls.Terminals;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// Class groups and students through the readers, writers and database the class groups page uses. A new class has one
    /// seat per terminal of the main unit (the stand-in, over USB), so these tests run in the main-unit collection.
    /// </summary>
    [Collection("MainUnit")]
    public class ClassGroupTests : IDisposable
    {
        private static readonly string[] ColumnNames = { "Terminal", "Name", "Surname" };

        private readonly MainUnitFixture _unit;
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mpj6-classes-" + Guid.NewGuid().ToString("N"));

        public ClassGroupTests(MainUnitFixture unit)
        {
            _unit = unit;
            Directory.CreateDirectory(_folder);
            DeviceSingleton.Instance.Init(new Settings { IsWiFiEnabled = false });
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private ClassGroup CreateClass(ClassGroupDatabase database, string name)
        {
            ClassGroup classGroup = database.CreateClassGroup(name, DeviceSingleton.Instance.NumberOfTerminals);
            classGroup.Students[0].FirstName = "Łucja";
            classGroup.Students[0].LastName = "Żółkiewska";
            classGroup.Students[0].Sex = Sex.Female;
            classGroup.Students[1].FirstName = "Jan";
            classGroup.Students[1].LastName = "Nowak";
            return classGroup;
        }

        private static void AssertSameStudents(ClassGroup expected, ClassGroup actual, bool withSex)
        {
            Assert.Equal(expected.Students.Count, actual.Students.Count);
            for (int i = 0; i < expected.Students.Count; i++)
            {
                Assert.Equal(expected.Students[i].TerminalNumber, actual.Students[i].TerminalNumber);
                Assert.Equal(expected.Students[i].FirstName, actual.Students[i].FirstName);
                Assert.Equal(expected.Students[i].LastName, actual.Students[i].LastName);
                if (withSex)
                {
                    Assert.Equal(expected.Students[i].Sex, actual.Students[i].Sex);
                }
            }
        }

        [Theory]
        [InlineData(".lst")]
        [InlineData(".xml")]
        [InlineData(".json")]
        public void ClassGroupWrittenAndReadBack(string extension)
        {
            ClassGroup classGroup = CreateClass(new ClassGroupDatabase(), "3A");
            string fileName = Path.Combine(_folder, "3A" + extension);

            ClassGroupWriter.Write(fileName, classGroup);
            ClassGroup read = ClassGroupReader.Read(fileName);

            Assert.Equal("3A", read.Name);
            Assert.Equal(classGroup.ID, read.ID);
            AssertSameStudents(classGroup, read, true);
        }

        [Fact]
        public void ClassFileOpenInAnotherProgramIsImported()
        {
            ClassGroup classGroup = CreateClass(new ClassGroupDatabase(), "3A");
            string fileName = Path.Combine(_folder, "3A.lst");
            ClassGroupWriter.Write(fileName, classGroup);

            using (File.OpenRead(fileName))
            {
                AssertSameStudents(classGroup, ClassGroupReader.Read(fileName), true);
            }
        }

        [Fact]
        public void StudentWrittenAndReadBackAsStu()
        {
            Student student = CreateClass(new ClassGroupDatabase(), "3A").Students[0];
            string fileName = Path.Combine(_folder, "student01.stu");

            StudentWriter.Write(fileName, student);
            Student read = StudentReader.Read(fileName);

            Assert.Equal((student.TerminalNumber, student.FirstName, student.LastName, student.Sex), (read.TerminalNumber, read.FirstName, read.LastName, read.Sex));
        }

        [Fact]
        public void SouFileIsWindows1250AndSeatsTheStudentsInOrder()
        {
            ClassGroup classGroup = CreateClass(new ClassGroupDatabase(), "3A");
            string fileName = Path.Combine(_folder, "3A.sou");

            ClassGroupWriter.Write(fileName, classGroup);
            var read = (ClassGroup)SouFileReader.Read(fileName, typeof(ClassGroup), "Imported");

            Assert.Contains((byte)0xA3, File.ReadAllBytes(fileName)); // 'Ł' in windows-1250
            Assert.Equal("Imported", read.Name);
            AssertSameStudents(classGroup, read, false);
        }

        [Theory]
        [InlineData(".csv")]
        [InlineData(".txt")]
        public void CsvExportIsReadBackByTheImportPreview(string extension)
        {
            ClassGroup classGroup = CreateClass(new ClassGroupDatabase(), "3A");
            string fileName = Path.Combine(_folder, "3A" + extension);

            CsvFileWriter.Write(fileName, classGroup, ColumnNames);
            var preloader = new ClassGroupPreloader(fileName);
            DataTable table = preloader.Preload(CsvFileWriter.FieldSeparator, '\0');

            Assert.True(preloader.IsPreloadSupported);
            Assert.Equal(ColumnNames, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(classGroup.Students.Select(s => new object[] { s.TerminalNumber.ToString(), s.FirstName, s.LastName }),
                table.Rows.Cast<DataRow>().Select(r => r.ItemArray));
        }

        [Fact]
        public void CsvImportWithSemicolonAndQuotedField()
        {
            string fileName = Path.Combine(_folder, "list.csv");
            File.WriteAllLines(fileName, new[] { "\"Terminal\";\"Name\";\"Surname\"", "\"1\";\"Anna\";\"Nowak; Kowalska\"", "\"2\";\"Jan\";\"Kowal\"" });

            DataTable table = new ClassGroupPreloader(fileName).Preload(';', '"');

            Assert.Equal(3, table.Columns.Count);
            Assert.Equal(new object[] { "1", "Anna", "Nowak; Kowalska" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "2", "Jan", "Kowal" }, table.Rows[1].ItemArray);
        }

        [Fact]
        public void DatabaseWrittenEncryptedAndReadBack()
        {
            var database = new ClassGroupDatabase();
            database.AddClassGroup(CreateClass(database, "3A"));
            database.AddClassGroup(CreateClass(database, "3B"));
            string fileName = Path.Combine(_folder, "classgroups.mpj");

            ClassGroupDatabaseWriter.Write(fileName, database);
            ClassGroupDatabase read = ClassGroupDatabaseReader.Read(fileName);

            Assert.False(database.IsModified);
            Assert.False(read.IsModified);
            Assert.Single(Directory.GetFiles(_folder));
            Assert.DoesNotContain("Nowak", File.ReadAllText(fileName));
            Assert.Equal(new[] { (1, "3A"), (2, "3B") }, read.ClassGroups.Select(c => (c.ID, c.Name)));
            AssertSameStudents(database.ClassGroups[1], read.ClassGroups[1], true);
        }

        [Fact]
        public void StudentSeatedOnATerminalMarksTheDatabaseModified()
        {
            var database = new ClassGroupDatabase();
            database.AddClassGroup(database.CreateClassGroup("3A", DeviceSingleton.Instance.NumberOfTerminals));
            database.IsModified = false;
            ClassGroup classGroup = database.ClassGroups[0];

            bool seated = classGroup.SetStudentByTerminalNumber(new Student(3, "Anna", "Nowak"));

            Assert.True(seated);
            Assert.Equal(_unit.State.Options[0], classGroup.Students.Count);
            Assert.Equal("Anna Nowak", classGroup.GetStudentByTerminalNumber(3).FirstName + " " + classGroup.GetStudentByTerminalNumber(3).LastName);
            Assert.True(database.IsModified);
            Assert.False(classGroup.SetStudentByTerminalNumber(new Student(classGroup.Students.Count + 1, "Jan", "Kowal")));
        }

        [Fact]
        public void SelectAllInAttendanceCheckMarksEveryoneThenNoOne()
        {
            var terminals = new GuiStudentTerminalCollection(DeviceSingleton.Instance.StudentTerminals.Select(t => new GuiStudentTerminal(t, new Student())));
            terminals[1].Student.IsPresent = false;

            terminals.ToggleStudentIsPresentInAllTerminals();
            Assert.All(terminals, t => Assert.True(t.Student.IsPresent));

            terminals.ToggleStudentIsPresentInAllTerminals();
            Assert.All(terminals, t => Assert.False(t.Student.IsPresent));
        }

        [Fact]
        public void FileInWrongFormatIsRejected()
        {
            string fileName = Path.Combine(_folder, "3A.xml");
            File.WriteAllText(fileName, "Terminal;Name;Surname");

            Assert.Throws<InvalidOperationException>(() => ClassGroupReader.Read(fileName));
        }

        [Fact]
        public void EmptyFileNameIsRejectedByThePreview()
        {
            Assert.Throws<ArgumentException>(() => new ClassGroupPreloader(string.Empty));
        }

        [Fact]
        public void MissingDatabaseFileIsReported()
        {
            Assert.Throws<FileNotFoundException>(() => ClassGroupDatabaseReader.Read(Path.Combine(_folder, "classgroups.mpj")));
        }
    }
}
