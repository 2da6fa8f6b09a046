using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml.Serialization;
using Jalredex.MPJ6Controller.Configuration;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using MPJ6UtilitiesLibrary;

namespace Jalredex.MPJ6Controller.Internet.Updates
{
    /// <summary>
    /// Reads the update manifest (UpdateInfo) from the update server and compares its versions with the
    /// program's version and the main unit's firmware version. Connection faults throw WebException.
    /// </summary>
    public class UpdateChecker
    {
        public const string UpdateInfoFileName = "UpdateInfo.xml";

        private readonly string _updateServerUrl;

        public UpdateInfo UpdateInfo { get; private set; }

        public bool IsApplicationUpToDate { get; private set; }
        public bool IsApplicationUpdateAvailable { get; private set; }
        public bool IsFirmwareUpToDate { get; private set; }
        public bool IsFirmwareUpdateAvailable { get; private set; }

        public string ApplicationUpdateFileName
        {
            get { return UpdateInfo?.Application.FileName; }
        }

        public string FirmwareUpdateFileName
        {
            get { return UpdateInfo?.Firmware.FileName; }
        }

        /// <summary>
        /// Without an address, the update server is the one the settings name.
        /// </summary>
        public UpdateChecker(string updateServerUrl = null)
        {
            _updateServerUrl = updateServerUrl ?? SettingsReader.Read().UpdateServerUrl;
        }

        public void CheckUpdateAvailable()
        {
            using (var client = new WebClient())
            {
                byte[] manifest = client.DownloadData(_updateServerUrl.TrimEnd('/') + "/" + UpdateInfoFileName);
                using (var stream = new MemoryStream(manifest))
                {
                    UpdateInfo = (UpdateInfo)new XmlSerializer(typeof(UpdateInfo)).Deserialize(stream);
                }
            }

            Version applicationVersion = Assembly.GetExecutingAssembly().GetName().Version;
            Compare(applicationVersion, UpdateInfo.Application, out bool isApplicationUpToDate, out bool isApplicationUpdateAvailable);
            IsApplicationUpToDate = isApplicationUpToDate;
            IsApplicationUpdateAvailable = isApplicationUpdateAvailable;

            Version.TryParse(DeviceSingleton.Instance.Version, out Version firmwareVersion);
            Compare(firmwareVersion, UpdateInfo.Firmware, out bool isFirmwareUpToDate, out bool isFirmwareUpdateAvailable);
            IsFirmwareUpToDate = isFirmwareUpToDate;
            IsFirmwareUpdateAvailable = isFirmwareUpdateAvailable;
        }

        /// <summary>
        /// Up to date: the current version is at least the server's. Update available: the server names a file
        /// with a newer version (or the current version is unknown).
        /// </summary>
        private static void Compare(Version current, SimpleFileInfo available, out bool isUpToDate, out bool isUpdateAvailable)
        {
            bool hasAvailableVersion = Version.TryParse(available.Version, out Version availableVersion);
            isUpToDate = hasAvailableVersion && current != null && current >= availableVersion;
            isUpdateAvailable = hasAvailableVersion && !string.IsNullOrEmpty(available.FileName) && (current == null || current < availableVersion);
        }
    }
}
