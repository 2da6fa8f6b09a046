using System.Security.Cryptography;
using System;
using System.IO;
using System.Xml.Serialization;

namespace MPJ6UtilitiesLibrary {
    public class EncryptedFile {
        static readonly byte[] key = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        static readonly byte[] vector = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        public static void Write(
            string filename,
            object obj) {
            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateEncryptor(key, vector);

            using (FileStream fstream = File.Open(filename, FileMode.Create)) {
                using (CryptoStream cstream = new CryptoStream(fstream, cryptoTransform, CryptoStreamMode.Write)) {
                    {
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        ns.Add("", "");
                        XmlSerializer serializer = new XmlSerializer(obj.GetType());
                        serializer.Serialize(cstream, obj, ns);
                    }
                }
            }
        }

        public static object Read(string filename, Type type) {
            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateDecryptor(key, vector);
            
                using (FileStream fstream = File.Open(filename, FileMode.Open)) {
                    using (CryptoStream cstream = new CryptoStream(fstream, cryptoTransform, CryptoStreamMode.Read)) {
                        XmlSerializer serializer = new XmlSerializer(type);
                        return serializer.Deserialize(cstream);
                    }
                }
            

        }

        public static bool DecryptFileAndReplace(string filename) {
            string tmpFilename = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + ".tmp");

            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateDecryptor(key, vector);

            try {
                if (File.Exists(tmpFilename)) {
                    File.Delete(tmpFilename);
                }
                File.Move(filename, tmpFilename);
                using (FileStream input = File.OpenRead(tmpFilename)) {
                    using (FileStream output = File.OpenWrite(filename)) {
                        using (CryptoStream cstream = new CryptoStream(input, cryptoTransform, CryptoStreamMode.Read)) {
                            int length = (int)input.Length;
                            byte[] buffer = new byte[length];
                            length = cstream.Read(buffer, 0, length);
                            output.Write(buffer, 0, length);
                        }
                    }
                }
                return true;

            } catch (IOException) {
                return false;
            } finally {
                if (File.Exists(tmpFilename)) {
                    File.Delete(tmpFilename);
                }
            }
        }

        public static bool EncryptFileAndReplace(string filename) {
            FileInfo fInfo = new FileInfo(filename);
            string tmpFilename = filename + ".tmp";
            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateEncryptor(key, vector);
            try {
                if (File.Exists(tmpFilename)) {
                    File.Delete(tmpFilename);
                }
                File.Move(filename, tmpFilename);
                using (FileStream input = File.OpenRead(tmpFilename)) {
                    using (FileStream output = File.OpenWrite(filename)) {
                        using (CryptoStream cstream = new CryptoStream(output, cryptoTransform, CryptoStreamMode.Write)) {
                            int length = (int)input.Length;
                            byte[] buffer = new byte[length];
                            length = input.Read(buffer, 0, length);
                            cstream.Write(buffer, 0, length);
                        }
                    }
                }
                FileInfo fInfo2 = new FileInfo(filename);
                fInfo2.LastWriteTimeUtc = fInfo.LastWriteTimeUtc;
                return true;

            } catch (IOException) {
                return false;
            } finally {
                if (File.Exists(tmpFilename)) {
                    File.Delete(tmpFilename);
                }
            }
        }
    }
}
