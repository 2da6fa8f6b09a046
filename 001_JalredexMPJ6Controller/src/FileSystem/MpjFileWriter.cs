/*
 * Writes an object as XML encrypted with DES using the shared MpjFileCrypto key and vector, the
 * inverse of MpjFileReader. An existing file is overwritten.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml.Serialization;

    public class MpjFileWriter
    {
        public static void Write(string filename, object obj)
        {
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            ICryptoTransform transform = desProvider.CreateEncryptor(MpjFileCrypto.Key, MpjFileCrypto.Vector);
            using (FileStream outputStream = File.Open(filename, FileMode.Create))
            {
                // The CryptoStream is disposed before the FileStream, so the final padded block is
                // written before the file closes.
                using (CryptoStream outputCryptoStream = new CryptoStream(outputStream, transform, CryptoStreamMode.Write))
                {
                    XmlSerializer ser = new XmlSerializer(obj.GetType());
                    // Mapping the empty prefix to an empty namespace stops the serializer from
                    // adding xsi and xsd declarations to the root.
                    XmlSerializerNamespaces emptyNs = new XmlSerializerNamespaces();
                    emptyNs.Add("", "");
                    ser.Serialize(outputCryptoStream, obj, emptyNs);
                }
            }
        }
    }
}
