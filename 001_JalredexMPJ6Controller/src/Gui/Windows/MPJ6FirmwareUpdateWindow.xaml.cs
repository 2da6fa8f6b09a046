/*
 * Modal window that prepares and runs a firmware write to the main unit. Init decrypts the file in
 * place, loads it, and compares the device version with the file version to choose a prompt. A
 * missing file or a load error goes straight to the finished state. Yes calls UpdateFirmware,
 * which subscribes to the device's progress and finish events before WriteFirmware. The finish
 * handler unsubscribes, reports the result and, on success, deletes the file. The writing flag is
 * set during the write and cleared by Finish, and it blocks closing the window.
 */
#region Using Directives

using NortaTra;
using MPJ6UtilitiesLibrary;
using Jalredex.MPJ6Controller.Gui.MessageBoxes;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Localization;
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;

#endregion Using Directives

namespace Jalredex.MPJ6Controller.Gui.Windows
{
    /// <summary>
    /// Interaction logic for MPJ6FirmwareUpdateWindow.xaml
    /// </summary>
    public partial class MPJ6FirmwareUpdateWindow : Window
    {
        #region Private Fields

        /// <summary>
        /// This is the shared device instance, so every handler this window subscribes must be
        /// removed again, or the device keeps calling into a closed window.
        /// </summary>
        private readonly DeviceSingleton _device = DeviceSingleton.Instance;
        /// <summary>
        /// Set when a write starts and cleared only by Finish. While it is true, Window_Closing
        /// cancels every close attempt.
        /// </summary>
        bool writing = false;
        private FirmwareFile _firmwareFile;
        private string _firmwareFilePath;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Init must run after InitializeComponent because it writes to Message, the buttons and
        /// the progress bar defined in XAML.
        /// </summary>
        public MPJ6FirmwareUpdateWindow(string firmwareFilePath)
        {
            _firmwareFilePath = firmwareFilePath;
            InitializeComponent();
            Init();
        }

        #endregion Public Constructors

        #region Public Properties

        public string Caption
        {
            get { return Title; }
            set { Title = value; }
        }

        #endregion Public Properties

        #region Public Methods


        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnYes_Click(object sender, RoutedEventArgs e)
        {
            UpdateFirmware();
        }

        private void BtnNo_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Collects the prompt text in builder and writes it to Message at the end. On a load error
        /// it writes the error text instead and returns early, so builder is not used.
        /// </summary>
        public void Init()
        {
            var builder = new StringBuilder();

            Title = Globalization.GetString(@"MainUnitFirmwareUpdate");

            // check that the firmware file actually exists
            if (File.Exists(_firmwareFilePath))
            {
                try
                {
                    _firmwareFile = new FirmwareFile();
                    // The decrypted file replaces the encrypted one on disk before Load reads it.
                    // OnWritingFirmwareFinished later deletes this same path after a successful
                    // write.
                    EncryptedFile.DecryptFileAndReplace(_firmwareFilePath);
                    _firmwareFile.Load(_firmwareFilePath);
                }
                catch (FirmwareXmlInfoNotFoundException)
                {
                    Message.Text = Globalization.GetString(@"FirmwareInfoNotFound");
                    Finish();
                    return;
                }
                catch (FirmwareBinaryDataNotFoundException)
                {
                    Message.Text = Globalization.GetString(@"BinaryDataNotFound");
                    Finish();
                    return;
                }
                catch (Exception ex)
                {
                    Message.Text = @"Exception: " + ex;
                    Finish();
                    return;
                }

                var currentVersion = _device.Version;

                builder.Append(Globalization.GetString(@"CurrentVersion"));
                builder.AppendLine(currentVersion);
                builder.Append(Globalization.GetString(@"VersionOfFirmwareFile"));
                builder.AppendLine(_firmwareFile.Version);

                // The versions are compared only when both strings are present. Otherwise the
                // prompt shows just the two version lines. Version compares its parts as numbers,
                // so "1.4.0" vs "1.5.0" gives a negative result and UpdateFirmware, equal strings
                // give WriteSameFirmware, and "1.10" vs "1.9" gives WriteOlderFirmware.
                if (currentVersion != null && _firmwareFile.Version != null)
                {
                    var current = new Version(currentVersion);
                    var firmware = new Version(_firmwareFile.Version);
                    var result = current.CompareTo(firmware);

                    if (result < 0)
                    {
                        builder.Append(Globalization.GetString(@"UpdateFirmware"));
                    }
                    else if (result == 0)
                    {
                        builder.Append(Globalization.GetString(@"WriteSameFirmware"));
                    }
                    else
                    {
                        builder.Append(Globalization.GetString(@"WriteOlderFirmware"));
                    }
                }
            }
            else
            {
                // When the file is missing, the message names the path and Finish leaves only the
                // OK button.
                builder.AppendLine(Globalization.GetString(@"FileNotFound"));
                builder.Append(_firmwareFilePath);
                Finish();
            }

            Message.Text = builder.ToString();
        }

        private void UpdateFirmware()
        {
            // The write starts only if the path is non-empty and the file still exists. Otherwise
            // nothing on screen changes.
            if (_firmwareFilePath != null && _firmwareFilePath != string.Empty
                && File.Exists(_firmwareFilePath))
            {
                // The net effect of these visibility changes is that the OK, Yes and No buttons
                // are all hidden and the progress bar is shown.
                BtnOK.Visibility = Visibility.Hidden;
                BtnYes.Visibility = Visibility.Visible;
                BtnNo.Visibility = Visibility.Visible;
                Message.Text = Globalization.GetString(@"FirmwareUpdateInProgress");

                writing = true;
                progressBar.Visibility = Visibility.Visible;
                BtnYes.Visibility = Visibility.Hidden;
                BtnNo.Visibility = Visibility.Hidden;

                try
                {
                    // The handlers are attached before WriteFirmware is called, so no progress or
                    // finish event from the write can be missed.
                    _device.WriteFirmwareProgressChanged += OnWriteFirmwareProgressChanged;
                    _device.WritingFirmwareFinished += OnWritingFirmwareFinished;

                    if (_firmwareFile != null)
                    {
                        _device.WriteFirmware(_firmwareFile.FirmwareBinData);
                    }
                }
                catch (FtdiException)
                {
                    // Detaching here stops the singleton from raising events into this window.
                    // Finish then clears writing so the user can close the window.
                    _device.WriteFirmwareProgressChanged -= OnWriteFirmwareProgressChanged;
                    _device.WritingFirmwareFinished -= OnWritingFirmwareFinished;
                    Message.Text = Globalization.GetString(@"MsgErrException");
                    Finish();
                }
            }
        }

        /// <summary>
        /// Maximum is set before Value so the value is checked against the new range. For example,
        /// progress 512 with maximum 2048 shows a bar one quarter full.
        /// </summary>
        protected void OnWriteFirmwareProgressChanged(int progress, int maximum)
        {
            progressBar.Maximum = maximum;
            progressBar.Value = progress;
        }

        protected void OnWritingFirmwareFinished(Result result)
        {
            // The handlers are removed first so events from any later write do not reach this
            // window.
            _device.WriteFirmwareProgressChanged -= OnWriteFirmwareProgressChanged;
            _device.WritingFirmwareFinished -= OnWritingFirmwareFinished;
            Thread.Sleep(500);

            try
            {
                if (result != Result.Success)
                {
                    Message.Text = Globalization.GetString(@"MsgErrException");
                    return;
                }

                // Only on success is the decrypted firmware file removed from disk.
                if (File.Exists(_firmwareFilePath))
                {
                    File.Delete(_firmwareFilePath);
                }

                Message.Text = Globalization.GetString(@"FirmwareUpdateSuccessful");
            }
            catch (IOException ex)
            {
                throw ex;
            }
            finally
            {
                // Runs on every path, including the early return after a failed write, so the OK
                // button appears and closing is allowed again.
                Finish();
            }
        }

        #endregion Public Methods

        #region Event Handlers

        /// <summary>
        /// Cancels every close request, including the title-bar close button, while a write is in
        /// progress.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (writing)
            {
                e.Cancel = true;
                return;
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// Final state for every outcome: only OK is visible, the progress bar is hidden and the
        /// window can close.
        /// </summary>
        private void Finish()
        {
            BtnOK.Visibility = Visibility.Visible;
            BtnYes.Visibility = Visibility.Hidden;
            BtnNo.Visibility = Visibility.Hidden;
            progressBar.Visibility = Visibility.Hidden;
            writing = false;
        }
    }
}
