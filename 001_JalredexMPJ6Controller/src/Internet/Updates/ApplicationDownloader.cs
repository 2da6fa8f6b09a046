using System.IO;
using System.Net;
using Jalredex.MPJ6Controller.Configuration;
using MPJ6UtilitiesLibrary;

namespace Jalredex.MPJ6Controller.Internet.Updates
{
    /// <summary>
    /// Downloads an application update file from the update server into the temporary folder and checks its SHA-256.
    /// </summary>
    public class ApplicationDownloader
    {
        private readonly string _updateServerUrl;

        public string DownloadedApplicationUpdateFilePath { get; private set; }

        /// <summary>
        /// Without an address, the update server is the one the settings name.
        /// </summary>
        public ApplicationDownloader(string updateServerUrl = null)
        {
            _updateServerUrl = updateServerUrl ?? SettingsReader.Read().UpdateServerUrl;
        }

        /// <summary>
        /// Returns true when the file is downloaded and its SHA-256 matches; throws InvalidChecksumException when it differs.
        /// </summary>
        public bool DownloadApplication(string fileName, string sha256)
        {
            string filePath = Path.Combine(Path.GetTempPath(), fileName);
            using (var client = new WebClient())
            {
                client.DownloadFile(_updateServerUrl.TrimEnd('/') + "/" + fileName, filePath);
            }

            if (!string.Equals(FirmwareFile.ComputeSHA256(filePath), sha256, System.StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(filePath);
                throw new InvalidChecksumException("The SHA-256 of the downloaded file " + fileName + " differs from the update information.");
            }

            DownloadedApplicationUpdateFilePath = filePath;
            return true;
        }
    }
}
