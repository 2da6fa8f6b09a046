using System.IO;
using System.Net;
using Jalredex.MPJ6Controller.Configuration;
using MPJ6UtilitiesLibrary;

namespace Jalredex.MPJ6Controller.Internet.Updates
{
    /// <summary>
    /// Downloads an update file from the update server into the temporary folder and checks its SHA-256.
    /// </summary>
    public abstract class UpdateFileDownloader
    {
        private readonly string _updateServerUrl;

        /// <summary>
        /// Without an address, the update server is the one the settings name.
        /// </summary>
        protected UpdateFileDownloader(string updateServerUrl)
        {
            _updateServerUrl = updateServerUrl ?? SettingsReader.Read().UpdateServerUrl;
        }

        /// <summary>
        /// Returns the downloaded file's path, or null, with the file deleted, when its SHA-256 differs.
        /// </summary>
        protected string Download(string fileName, string sha256)
        {
            string filePath = Path.Combine(Path.GetTempPath(), fileName);
            using (var client = new WebClient())
            {
                client.DownloadFile(_updateServerUrl.TrimEnd('/') + "/" + fileName, filePath);
            }

            if (!string.Equals(FirmwareFile.ComputeSHA256(filePath), sha256, System.StringComparison.OrdinalIgnoreCase))
            {
                File.Delete(filePath);
                return null;
            }
            return filePath;
        }
    }
}
