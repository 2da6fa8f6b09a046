/*
 * Stores objects as DES-encrypted XML, and converts whole files in place between plain and
 * encrypted form, all with the one shared Key and Vector. Write serializes an object straight into
 * an encrypting stream, and Read reverses this for a caller-supplied type. The two ...AndReplace
 * methods rename the file to a temporary name and stream it back under the original name through
 * the cipher. If the temporary file still exists in their finally block, it is moved back over the
 * original, so a failure after the rename restores the earlier content.
 */
using System.Security.Cryptography;
using System;
using System.IO;
using System.Xml.Serialization;

namespace MPJ6UtilitiesLibrary {
    public class EncryptedFile {
        /// <summary>
        /// DES key of the program's encrypted files (.mpj, .upf, .frw downloads).
        /// </summary>
        public static readonly byte[] Key = { 0x68, 0x06, 0x4E, 0x74, 0x73, 0x08, 0x59, 0x0D };

        /// <summary>
        /// DES initialisation vector of the program's encrypted files.
        /// </summary>
        public static readonly byte[] Vector = { 0x21, 0x43, 0x65, 0x87, 0x12, 0x34, 0x56, 0x78 };

        public static void Write(
            string filename,
            object obj) {
            // Read and DecryptFileAndReplace build their decryptors from this same Key and Vector
            // pair, so anything written here can only be read back through them.
            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateEncryptor(Key, Vector);

            using (FileStream fstream = File.Open(filename, FileMode.Create)) {
                // The CryptoStream is disposed before the FileStream, which lets it write the
                // final padded block into the file before the file closes.
                using (CryptoStream cstream = new CryptoStream(fstream, cryptoTransform, CryptoStreamMode.Write)) {
                    {
                        XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                        // An empty prefix mapped to an empty namespace stops the serializer from
                        // adding its default xsi and xsd declarations to the root element.
                        ns.Add("", "");
                        XmlSerializer serializer = new XmlSerializer(obj.GetType());
                        serializer.Serialize(cstream, obj, ns);
                    }
                }
            }
        }

        /// <summary>
        /// The type must be the one the file was written with; the caller casts the returned
        /// object.
        /// </summary>
        public static object Read(string filename, Type type) {
            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateDecryptor(Key, Vector);
            
                using (FileStream fstream = File.Open(filename, FileMode.Open)) {
                    using (CryptoStream cstream = new CryptoStream(fstream, cryptoTransform, CryptoStreamMode.Read)) {
                        XmlSerializer serializer = new XmlSerializer(type);
                        return serializer.Deserialize(cstream);
                    }
                }
            

        }

        public static bool DecryptFileAndReplace(string filename) {
            // The temporary name replaces the extension, so "dir\a.mpj" becomes "dir\a.tmp".
            string tmpFilename = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + ".tmp");

            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateDecryptor(Key, Vector);

            try {
                if (File.Exists(tmpFilename)) {
                    File.Delete(tmpFilename);
                }
                // After the move, the original path is free for the decrypted output, and the
                // finally block can restore from the temporary file.
                File.Move(filename, tmpFilename);
                using (FileStream input = File.OpenRead(tmpFilename)) {
                    using (FileStream output = File.OpenWrite(filename)) {
                        using (CryptoStream cstream = new CryptoStream(input, cryptoTransform, CryptoStreamMode.Read)) {
                            cstream.CopyTo(output);
                        }
                    }
                }
                // Deleting the temporary file on success is what stops the finally block from
                // moving it back.
                File.Delete(tmpFilename);
                return true;

            } catch (IOException) {
                return false;
            } finally {
                if (File.Exists(tmpFilename)) {
                    // Overwriting replaces any partly written output with the saved original.
                    File.Move(tmpFilename, filename, true);
                }
            }
        }

        public static bool EncryptFileAndReplace(string filename) {
            FileInfo fInfo = new FileInfo(filename);
            // Here the suffix is appended to the full name, so "a.mpj" becomes "a.mpj.tmp".
            string tmpFilename = filename + ".tmp";
            ICryptoTransform cryptoTransform = new DESCryptoServiceProvider().CreateEncryptor(Key, Vector);
            try {
                if (File.Exists(tmpFilename)) {
                    File.Delete(tmpFilename);
                }
                fInfo.MoveTo(tmpFilename);
                using (FileStream input = File.OpenRead(tmpFilename)) {
                    using (FileStream output = File.OpenWrite(filename)) {
                        using (CryptoStream cstream = new CryptoStream(output, cryptoTransform, CryptoStreamMode.Write)) {
                            // The whole plain file is read into memory in one buffer before it is
                            // encrypted.
                            int length = (int)input.Length;
                            byte[] buffer = new byte[length];
                            input.ReadExactly(buffer, 0, length);
                            cstream.Write(buffer, 0, length);
                        }
                    }
                }
                FileInfo fInfo2 = new FileInfo(filename);
                // The encrypted file keeps the last-write time of the plain file it replaced.
                fInfo2.LastWriteTimeUtc = fInfo.LastWriteTimeUtc;
                File.Delete(tmpFilename);
                return true;

            } catch (IOException) {
                return false;
            } finally {
                if (File.Exists(tmpFilename)) {
                    File.Move(tmpFilename, filename, true);
                }
            }
        }
    }
}
