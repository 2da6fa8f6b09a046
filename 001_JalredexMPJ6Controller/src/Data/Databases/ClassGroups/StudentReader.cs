/*
 * Loads one Student from a file, choosing the deserializer by extension. .xml, .sou, .txt and .csv
 * use their format readers, while .stu and any other extension use MpjFileReader. There is no JSON
 * branch, so a .json file goes to the MPJ reader.
 */
using Jalredex.MPJ6Controller.FileSystem;
using System.IO;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class StudentReader
    {
        public static Student Read(string fileName)
        {
            Student student;
            // Matching is case-sensitive: "pupil.XML" does not match ".xml" and falls to the
            // default MPJ reader.
            string extension = Path.GetExtension(fileName);

            switch(extension)
            {
                case ".stu":
                    student = MpjFileReader.Read(fileName, typeof(Student)) as Student;
                    break;
                case ".xml":
                    student = XmlFileReader.Read(fileName, typeof(Student)) as Student;
                    break;
                case ".sou":
                    student = SouFileReader.Read(fileName, typeof(Student)) as Student;
                    break;
                case ".txt":
                    student = CsvFileReader.Read(fileName, typeof(Student)) as Student;
                    break;
                case ".csv":
                    student = CsvFileReader.Read(fileName, typeof(Student)) as Student;
                    break;
                default:
                    student = MpjFileReader.Read(fileName, typeof(Student)) as Student;
                    break;
            }

            return student;
        }
    }
}
