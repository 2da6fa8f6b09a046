namespace Jalredex.MPJ6Controller.FileSystem
{
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml.Serialization;

    public class MpjFileWriter
    {
        public static void Write(string filename, object obj)
        {
            DESCryptoServiceProvider dESCryptoServiceProvider = new DESCryptoServiceProvider();
            ICryptoTransform transform = dESCryptoServiceProvider.CreateEncryptor(MpjFileCrypto.Key, MpjFileCrypto.Vector);
            using (FileStream inputStream = File.Open(filename, FileMode.Create))
            {
                using (CryptoStream inputCryptoStream = new CryptoStream(inputStream, transform, CryptoStreamMode.Write))
                {
                    XmlSerializer ser = new XmlSerializer(obj.GetType());
                    XmlSerializerNamespaces emptyNs = new XmlSerializerNamespaces();
                    emptyNs.Add("", "");
                    ser.Serialize(inputCryptoStream, obj, emptyNs);
                }
            }
        }
    }
}
