/*
 * Saves one Student, choosing the serializer by exact extension to mirror StudentReader. .xml,
 * .sou, .txt and .csv use their format writers, and .stu, .json or any other extension is written
 * in MPJ format.
 */
using System.IO;

using Jalredex.MPJ6Controller.FileSystem;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class StudentWriter
    {
        public static void Write(string fileName, Student student)
        {
            // Without ToLower, "a.CSV" is written as MPJ, which matches how StudentReader reads it
            // back.
            string extension = Path.GetExtension(fileName);
            switch (extension)
            {
                case ".stu":
                    MpjFileWriter.Write(fileName, student);
                    break;
                case ".xml":
                    XmlFileWriter.Write(fileName, student);
                    break;
                case ".sou":
                    SouFileWriter.Write(fileName, student);
                    break;
                case ".txt":
                    CsvFileWriter.Write(fileName, student);
                    break;
                case ".csv":
                    CsvFileWriter.Write(fileName, student);
                    break;
                default:
                    MpjFileWriter.Write(fileName, student);
                    break;
            }
        }
    }
}
