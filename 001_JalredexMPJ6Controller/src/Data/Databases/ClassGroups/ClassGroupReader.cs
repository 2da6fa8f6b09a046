/*
 * Loads one ClassGroup from a file, choosing the deserializer by the lower-cased extension. .lst
 * and any unrecognized extension go to MpjFileReader, .xml to XmlFileReader, .sou to
 * SouFileReader, .txt and .csv both to CsvFileReader, and .json to JsonFileReader. Each reader's
 * result is cast with as, so an object of another type comes back as null rather than throwing.
 */
using System.IO;
using Jalredex.MPJ6Controller.FileSystem;

namespace Jalredex.MPJ6Controller.Data.Databases.ClassGroups
{
    public class ClassGroupReader
    {
        public static ClassGroup Read(string fileName)
        {
            ClassGroup classGroup;
            // Lower-casing lets "GROUP.XML" pick the XML reader.
            string extension = Path.GetExtension(fileName).ToLower();

            switch (extension)
            {
                case ".lst":
                    classGroup = MpjFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
                case ".xml":
                    classGroup = XmlFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
                case ".sou":
                    classGroup = SouFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
                case ".txt":
                    classGroup = CsvFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
                case ".csv":
                    classGroup = CsvFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
                case ".json":
                    classGroup = JsonFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
                default:
                    classGroup = MpjFileReader.Read(fileName, typeof(ClassGroup)) as ClassGroup;
                    break;
            }

            return classGroup;
        }
    }
}
