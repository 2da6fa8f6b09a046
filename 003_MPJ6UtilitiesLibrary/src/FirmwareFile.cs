/*
 * Packs a firmware binary and an XML description of it into a zip archive, and reads such an
 * archive back. Save derives the description from the binary itself: its name, the version text
 * after a fixed ASCII marker, its last-write time and its SHA-256 digest. It writes this to a
 * temporary info.xml and zips both at the archive root with the Ionic.Zip library. Load opens the
 * archive with System.IO.Compression, deserializes info.xml and keeps the bytes of the binary
 * entry. The flags and properties then report what the last Load found.
 */
using System;
using System.IO.Compression;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using Ionic.Zip;

namespace MPJ6UtilitiesLibrary
{
    public class FirmwareFile
    {
        const string FIRMWARE_BIN_FILE_NAME = "MPJ6firmware.bin";
        // This is how new MPJ6 bin files contains firmware version string
        public const string FIRMWARE_VERSION_PATTERN_IN_BIN_FILE = "firmware version:";
        const string FIRMWARE_INFO_FILE_NAME = "info.xml";
        public const string FIRMWARE_FILE_NAME_FORMAT = "MPJ6firmware_{0}.frw";
        String _firmwareFileName = String.Empty;
        MPJ6FirmwareInfo _firmwareInfoFromXml = new MPJ6FirmwareInfo();
        byte[] _firmwareBinData;
        bool _isFirmwareXmlLoaded;
        bool _isFirmwareBinLoaded;

        public bool IsFirmwareBinaryLoaded {
            get {
                return _isFirmwareBinLoaded;
            }
        }

        public bool IsFirmwareXmlLoaded {
            get {
                return _isFirmwareXmlLoaded;
            }
        }

        public byte[] FirmwareBinData {
            get {
                return _firmwareBinData;
            }
        }

        public String Version {
            get {
                return _firmwareInfoFromXml.Version;
            }
        }

        public String Date {
            get {
                return _firmwareInfoFromXml.Date;
            }
        }

        public String BinFileName {
            get {
                return _firmwareInfoFromXml.FileName;
            }
        }

        public String FirmwareFileName {
            get {
                return _firmwareFileName;
            }
        }

        /// <summary>
        /// Throws FileNotFoundException for a missing path, FirmwareXmlInfoNotFoundException when
        /// there is no info.xml entry, and FirmwareBinaryDataNotFoundException when the binary
        /// entry is not found.
        /// </summary>
        public void Load(string firmwareFileName) {
            _isFirmwareBinLoaded = false;
            _isFirmwareXmlLoaded = false;
            if (!File.Exists(firmwareFileName)) {
                throw new FileNotFoundException();
            }
            _firmwareFileName = Path.GetFileName(firmwareFileName);

            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(firmwareFileName)) {

                // Entry order matters. The binary name comes from the XML only if info.xml appears
                // earlier in the archive; otherwise the default "MPJ6firmware.bin" is looked for.
                // Save adds the XML first.
                foreach (ZipArchiveEntry entry in archive.Entries) {
                    if (entry.FullName.Equals(FIRMWARE_INFO_FILE_NAME, StringComparison.OrdinalIgnoreCase)) {
                        using (Stream stream = entry.Open()) {
                            using (TextReader reader = new StreamReader(stream)) {
                                XmlSerializer serializer = new XmlSerializer(typeof(MPJ6FirmwareInfo));
                                _firmwareInfoFromXml = serializer.Deserialize(reader) as MPJ6FirmwareInfo;
                            }
                        }
                        _isFirmwareXmlLoaded = true;
                    }
                    else {
                        string binNameToCheck = _firmwareInfoFromXml.FileName == null ? FIRMWARE_BIN_FILE_NAME : _firmwareInfoFromXml.FileName;
                        if (entry.FullName.Equals(binNameToCheck, StringComparison.OrdinalIgnoreCase)) {
                            using (Stream stream = entry.Open()) {
                                _firmwareBinData = new byte[entry.Length];
                                // entry.Length is the uncompressed size, so the buffer holds the
                                // whole binary.
                                stream.ReadExactly(_firmwareBinData, 0, (Int32)entry.Length);
                                _isFirmwareBinLoaded = true;
                            }
                        }
                    }
                }
            }
            // The XML is checked first, so an archive lacking both entries reports the missing
            // XML.
            if (!_isFirmwareXmlLoaded) {
                throw new FirmwareXmlInfoNotFoundException(firmwareFileName);
            }
            if (!_isFirmwareBinLoaded) {
                throw new FirmwareBinaryDataNotFoundException(firmwareFileName);
            }
        }

        public static void Save(string outputFilePath, string binFilePath) {
            FileInfo binFileInfo = new FileInfo(binFilePath);
            // The binary's three timestamps are captured here and later applied to the XML entry
            // and the output archive.
            DateTime creationTime = TimeZoneInfo.ConvertTime(binFileInfo.CreationTime, TimeZoneInfo.Local);
            DateTime lastWriteTime = TimeZoneInfo.ConvertTime(binFileInfo.LastWriteTime, TimeZoneInfo.Local);
            DateTime lastAccessTime = TimeZoneInfo.ConvertTime(binFileInfo.LastAccessTime, TimeZoneInfo.Local);
            MPJ6FirmwareInfo firmwareInfo = new MPJ6FirmwareInfo();
            firmwareInfo.FileName = binFileInfo.Name;
            firmwareInfo.Version = GetFirmwareVersionFromBinFile(binFilePath);
            // The date is formatted with the current culture's default DateTime format.
            firmwareInfo.Date = lastWriteTime.ToString();
            firmwareInfo.SHA256 = ComputeSHA256(binFilePath);
            XmlSerializer serializer = new XmlSerializer(typeof(MPJ6FirmwareInfo));
            // The XML is staged under the fixed name info.xml in the temp folder, so its entry
            // name is exactly what Load looks for.
            string xmlFileName = Path.Combine(Path.GetTempPath(), FIRMWARE_INFO_FILE_NAME);
            using (TextWriter writer = new StreamWriter(xmlFileName)) {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                ns.Add("", "");
                serializer.Serialize(writer, firmwareInfo, ns);
            }
        
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile()) {
                try {
                    // An empty directory path places the entry at the archive root. It is given
                    // the binary's timestamps instead of those of the temporary file.
                    ZipEntry xmlEntry = zip.AddFile(xmlFileName, "");
                    xmlEntry.SetEntryTimes(creationTime, lastAccessTime, lastWriteTime);
                    // The binary goes in under its own file name, which matches the FileName
                    // recorded in the XML.
                    zip.AddFile(binFilePath, "");
                    zip.Save(outputFilePath);
                }
                catch (Exception e) {
                    throw e;
                }
                finally {
                    // The finally block removes the staged XML whether or not saving succeeded. It
                    // stamps the archive with the binary's times only if the archive was created.
                    File.Delete(xmlFileName);
                    FileInfo outputFileInfo = new FileInfo(outputFilePath);
                    if (outputFileInfo.Exists) {
                        outputFileInfo.CreationTime = creationTime;
                        outputFileInfo.LastWriteTime = lastWriteTime;
                        outputFileInfo.LastAccessTime = lastAccessTime;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the digest as uppercase hex, two characters per byte, so 64 characters in all;
        /// byte 0x0A becomes "0A". It returns null for a missing or empty file.
        /// </summary>
        public static string ComputeSHA256(string filePath) {
            FileInfo fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists && fileInfo.Length > 0) {
                StringBuilder sb = new StringBuilder();
                using (Stream file = new FileStream(filePath, FileMode.Open, FileAccess.Read)){
                    SHA256Managed sha256hasher = new SHA256Managed();
                    byte[] hashBytes = sha256hasher.ComputeHash(file);
                    foreach (byte b in hashBytes) {
                        sb.AppendFormat("{0:X2}", b);
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// Reads the whole file and scans it for the ASCII marker "firmware version:". It skips the
        /// one byte after the marker and collects the following bytes, each cast to a char, up to a
        /// zero byte. For example, "firmware version:\t1.2.3\0" yields "1.2.3".
        /// FirmwareVersionNotFoundException is thrown if the marker never appears.
        /// </summary>
        public static string GetFirmwareVersionFromBinFile(string binFilePath) {
            string fwVersion = string.Empty;
            using (Stream inStream = new FileStream(binFilePath, FileMode.Open, FileAccess.Read)) {
                int start = 0;
                int numberInPattern = 0;
                byte[] pattern = Encoding.ASCII.GetBytes(FIRMWARE_VERSION_PATTERN_IN_BIN_FILE);
                int dataSize = (int)inStream.Length;
                byte[] buffer = new byte[dataSize];
                inStream.ReadExactly(buffer, 0, dataSize);
                for (; start < dataSize; start++) { 
                    if (buffer[start] == pattern[numberInPattern]) {
                        while (start < dataSize && buffer[start] == pattern[numberInPattern]) {
                            start++;
                            numberInPattern++;
                            if (numberInPattern >= pattern.Length) {
                                start++; //omit '\t'
                                byte fwByte;
                                while ((fwByte = buffer[start++]) != 0) {
                                    fwVersion += ((char)fwByte);
                                }
                                return fwVersion;
                            }
                        }
                        // On a partial match, the scan rewinds by the number of bytes matched, and
                        // the for loop then advances one. For example, "firmx" matches four bytes
                        // and leaves start at 4; the rewind gives 0, and scanning resumes at 1.
                        start -= numberInPattern;
                        numberInPattern = 0;
                    }
                }
            }
            throw new FirmwareVersionNotFoundException();
        }

        /// <summary>
        /// Performs the same marker search and extraction as GetFirmwareVersionFromBinFile, on a
        /// buffer already in memory.
        /// </summary>
        public static string GetFirmwareVersion(byte[] buffer) {
            string fwVersion = string.Empty;
            int start = 0;
            int numberInPattern = 0;
            byte[] pattern = Encoding.ASCII.GetBytes(FIRMWARE_VERSION_PATTERN_IN_BIN_FILE);
            for (; start < buffer.Length; start++) {
                if (buffer[start] == pattern[numberInPattern]) {
                    while (start < buffer.Length && buffer[start] == pattern[numberInPattern]) {
                        start++;
                        numberInPattern++;
                        if (numberInPattern >= pattern.Length) {
                            start++; //omit '\t'
                            byte fwByte;
                            while ((fwByte = buffer[start++]) != 0) {
                                fwVersion += ((char)fwByte);
                            }
                            return fwVersion;
                        }
                    }
                    start -= numberInPattern;
                    numberInPattern = 0;
                }
            }
            throw new FirmwareVersionNotFoundException();
        }
    }
}
