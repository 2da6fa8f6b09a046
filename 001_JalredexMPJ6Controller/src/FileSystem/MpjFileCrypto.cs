using MPJ6UtilitiesLibrary;

namespace Jalredex.MPJ6Controller.FileSystem
{
    /// <summary>
    /// DES key and initialisation vector of the program's .mpj files (shared with the utilities library's encrypted files).
    /// </summary>
    public static class MpjFileCrypto
    {
        public static byte[] Key => EncryptedFile.Key;

        public static byte[] Vector => EncryptedFile.Vector;
    }
}
