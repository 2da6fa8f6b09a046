/*
 * Reads files written by MpjFileWriter. The file is decrypted with DES using the shared
 * MpjFileCrypto key and vector, and the resulting plaintext is XML-deserialized into the requested
 * type. Both classes rely on the provider's default mode and padding, so they must stay in step.
 */
namespace Jalredex.MPJ6Controller.FileSystem
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Xml.Serialization;

    public class MpjFileReader
    {
        public static object Read(string filename, Type type)
        {
            DESCryptoServiceProvider desProvider = new DESCryptoServiceProvider();
            ICryptoTransform transform = desProvider.CreateDecryptor(MpjFileCrypto.Key, MpjFileCrypto.Vector);
            using (FileStream inputStream = File.OpenRead(filename))
            {
                using (CryptoStream inputCryptoStream = new CryptoStream(inputStream, transform, CryptoStreamMode.Read))
                {
                    XmlSerializer ser = new XmlSerializer(type);
                    return ser.Deserialize(inputCryptoStream);
                }
            }
        }
    }
}
