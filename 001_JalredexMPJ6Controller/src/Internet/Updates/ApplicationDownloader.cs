namespace Jalredex.MPJ6Controller.Internet.Updates
{
    /// <summary>
    /// Downloads an application update file from the update server into the temporary folder and checks its SHA-256.
    /// </summary>
    public class ApplicationDownloader : UpdateFileDownloader
    {
        public string DownloadedApplicationUpdateFilePath { get; private set; }

        public ApplicationDownloader(string updateServerUrl = null) : base(updateServerUrl)
        {
        }

        /// <summary>
        /// Returns true when the file is downloaded and its SHA-256 matches; throws InvalidChecksumException when it differs.
        /// </summary>
        public bool DownloadApplication(string fileName, string sha256)
        {
            string filePath = Download(fileName, sha256);
            if (filePath == null)
            {
                throw new InvalidChecksumException("The SHA-256 of the downloaded file " + fileName + " differs from the update information.");
            }

            DownloadedApplicationUpdateFilePath = filePath;
            return true;
        }
    }
}
