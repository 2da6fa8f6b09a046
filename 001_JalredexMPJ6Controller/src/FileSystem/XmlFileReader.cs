/*
 * Deserializes a file into an object of the given type with XmlSerializer; the caller casts the
 * result, and the reader is closed afterwards.
 */
using System.Xml.Serialization;
using System.IO;

namespace Jalredex.MPJ6Controller.FileSystem
{
    public class XmlFileReader
    {
        public static object Read(string filename, System.Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);

            using (TextReader textReader = new StreamReader(filename))
            {
                return serializer.Deserialize(textReader);
            }
        }
    }
}
