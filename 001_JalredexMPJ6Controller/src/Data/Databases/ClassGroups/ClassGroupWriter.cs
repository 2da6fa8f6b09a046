/*
 * Saves one ClassGroup, picking the serializer by the lower-cased extension in the same way
 * ClassGroupReader picks its reader. .xml, .sou and .json get their own writers, .txt and .csv
 * share CsvFileWriter, and .lst or any other extension is written in MPJ format.
 */
using System.IO;

using Jalredex.MPJ6Controller.FileSystem;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class ClassGroupWriter
    {
        public static void Write(string fileName, ClassGroup classGroup)
        {
            string extension = Path.GetExtension(fileName).ToLower();
            switch (extension)
            {
                case ".lst":
                    MpjFileWriter.Write(fileName, classGroup);
                    break;
                case ".xml":
                    XmlFileWriter.Write(fileName, classGroup);
                    break;
                case ".sou":
                    SouFileWriter.Write(fileName, classGroup);
                    break;
                case ".txt":
                    CsvFileWriter.Write(fileName, classGroup);
                    break;
                case ".csv":
                    CsvFileWriter.Write(fileName, classGroup);
                    break;
                case ".json":
                    JsonFileWriter.Write(fileName, classGroup);
                    break;
                // An unknown extension such as .dat still produces an MPJ file, which
                // ClassGroupReader's default branch reads back.
                default:
                    MpjFileWriter.Write(fileName, classGroup);
                    break;
            }
        }
    }
}
