/*
 * Serializes an object to a file with an XmlSerializer built for its runtime type, overwriting any
 * existing file.
 */
using System.Xml.Serialization;
using System.IO;

namespace Jalredex.MPJ6Controller.FileSystem
{
    public class XmlFileWriter
    {
        public static void Write(string fileName, object obj)
        {
            XmlSerializer serializer = new XmlSerializer(obj.GetType());

            using (TextWriter textWriter = new StreamWriter(fileName))
            {
                XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
                // Registering an empty prefix and namespace stops the default xsi and xsd
                // declarations from being added to the root element.
                namespaces.Add("", "");

                serializer.Serialize(textWriter, obj, namespaces);
            }
        }
    }
}
