using System.IO;

namespace Jalredex.MPJ6Controller.Internet.Updates
{
    /// <summary>
    /// Downloads a firmware update file from the update server into the temporary folder and checks its SHA-256.
    /// </summary>
    public class FirmwareDownloader : UpdateFileDownloader
    {
        public string DownloadedFirmwareUpdateFilePath { get; private set; }

        public FirmwareDownloader(string updateServerUrl = null) : base(updateServerUrl)
        {
        }

        /// <summary>
        /// Returns true when the file is downloaded and its SHA-256 matches; throws InvalidDataException when it differs.
        /// </summary>
        public bool DownloadFirmware(string fileName, string sha256)
        {
            string filePath = Download(fileName, sha256);
            if (filePath == null)
            {
                throw new InvalidDataException("The SHA-256 of the downloaded file " + fileName + " differs from the update information.");
            }

            DownloadedFirmwareUpdateFilePath = filePath;
            return true;
        }
    }
}
