/*
 * Builds one simple recorder for each audio input device, except the device named by
 * CymaticUTrack24.InputDeviceName. It also adds a multitrack recorder when the USB device with
 * DEV_VID and DEV_PID is connected. All recorders live in a view model that serves as DataContext.
 * They start with Folders.DefaultRecordingFolder. Assigning UserPreferences, or picking a folder
 * with Browse, goes through SetRecordingFolder, which updates the field, the view model and every
 * recorder together. Browse also saves the new folder to the preferences.
 */
using Jalredex.MPJ6Controller.Configuration.User;
using Jalredex.MPJ6Controller.Gui.Controls.AudioControls;
using Jalredex.MPJ6Controller.Hardware.AudioDevices;
using Jalredex.MPJ6Controller.Hardware.MainUnit;
using Jalredex.MPJ6Controller.Hardware.UsbDevices;
using Jalredex.MPJ6Controller.Localization;
using Jalredex.MPJ6Controller.MPJ6Application;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Jalredex.MPJ6Controller.Gui.Controls.Drawers {
    public partial class RecordingDrawer : DrawerBase {
        readonly RecordingDrawerViewModel _viewModel;
        UserPreferences _userPreferences;
        /// <summary>
        /// The field initializer runs before the constructor body, so CreateRecorders always uses
        /// this default. Any saved folder is applied later, when UserPreferences is assigned.
        /// </summary>
        private string _recordingFolder = Folders.DefaultRecordingFolder;

        public RecordingDrawer() {
            InitializeComponent();
            _viewModel = new RecordingDrawerViewModel();
            this.DataContext = _viewModel;
            CreateRecorders();
        }

        /// <summary>
        /// The property is write-only. A null value is stored but skips the folder update, so the
        /// recorders keep their current folder.
        /// </summary>
        public UserPreferences UserPreferences {
            set {
                _userPreferences = value;
                if (value == null || _userPreferences == null) {
                    return;
                }
                // Load recording folder into recorder controls and GUI
                SetRecordingFolder(_userPreferences.RecordingFolder);
            }
        }

        void CreateRecorders() {
            List<AudioDeviceInfo> audioInputDevices = AudioDeviceEnumerator.GetAudioInputDeviceList();
            audioInputDevices = AudioDeviceEnumerator.RemoveFromList(audioInputDevices, CymaticUTrack24.InputDeviceName);

            CreateDefaultRecorders(audioInputDevices, _recordingFolder);
            CreateMultitrackRecorder(_recordingFolder);
        }

        void CreateDefaultRecorders(List<AudioDeviceInfo> audioInputDevices, string outputFolder) {
            foreach (AudioDeviceInfo audioDeviceInfo in audioInputDevices) {
                SimpleRecorderControl recorder = new SimpleRecorderControl() {
                    RecorderName = audioDeviceInfo.FriendlyName,
                    DeviceInfo = audioDeviceInfo,
                    RecordingFolder = outputFolder,
                };
                _viewModel.AddRecorder(recorder);
            }
        }

        void CreateMultitrackRecorder(string recordingFolder) {
            // The device is checked only once, at construction. If it is not connected then,
            // MultitrackRecorder stays null, which is why Stop All and the folder update check for
            // null.
            if (UsbDevice.IsDeviceConnected(CymaticUTrack24.DEV_VID, CymaticUTrack24.DEV_PID)) {
                // The multitrack recorder receives the student terminals from the shared
                // DeviceSingleton instance.
                MultitrackRecorderControl recorder = new MultitrackRecorderControl(DeviceSingleton.Instance.StudentTerminals) {
                    RecorderName = "uTrack24",
                    RecordingFolder = recordingFolder
                };
                _viewModel.AddMultitrackRecorder(recorder);
            }
        }

        /// <summary>
        /// Returns the path to the recording folder
        /// </summary>
        string GetRecordingOutputFolderPath() {
            // The path is built as Documents, then the executing assembly's name, then the
            // localized "Recordings" string, for example Documents\<assembly name>\<localized
            // Recordings>.
            string documentsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string recordingSubfolder = Globalization.GetString("Recordings");
            string folderName = Path.Combine(Assembly.GetExecutingAssembly().GetName().Name, recordingSubfolder);
            string recordingFolder = Path.Combine(documentsFolder, folderName);
            return recordingFolder;
        }

        #region GUI Actions
        // Stop all recording button
        private void StopAllButton_Click(object sender, RoutedEventArgs e) {
            // Stop recording.
            foreach (SimpleRecorderControl recorder in _viewModel.Recorders) {
                // Each simple recorder is stopped first. The multitrack recorder, if there is one,
                // is stopped after them.
                recorder.Stop();
            }
            if (_viewModel.MultitrackRecorder != null) {
                _viewModel.MultitrackRecorder.Stop();
            }
        }

        private void CloseCrossButton_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void SetRecordingFolderForEachRecorder(string value) {
            foreach (SimpleRecorderControl recorder in _viewModel.Recorders) {
                recorder.RecordingFolder = value;
            }
            if (_viewModel.MultitrackRecorder != null) {
                _viewModel.MultitrackRecorder.RecordingFolder = value;
            }
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e) {
            // The dialog opens at the current folder, or at My Music when none is set.
            string path = _viewModel.RecordingFolder;
            if (string.IsNullOrEmpty(path)) {
                path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            }

            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog() {
                SelectedPath = path,
                ShowNewFolderButton = true,
            };

            // Cancelling the dialog leaves the preferences and every recorder unchanged.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                string newPath = dialog.SelectedPath;

                // UserPreferences must already hold a non-null value here, because the chosen
                // folder is written into that object.
                _userPreferences.RecordingFolder = newPath;
                // The preference is saved to storage before the new folder is applied to the
                // recorders.
                UserPreferencesWriter.Write(_userPreferences);
                SetRecordingFolder(newPath);
            }
        }

        /// <summary>
        /// These three steps keep the field, the bound view model and every recorder pointing at
        /// the same folder.
        /// </summary>
        void SetRecordingFolder(string folder) {
            _recordingFolder = folder;
            _viewModel.RecordingFolder = folder;
            SetRecordingFolderForEachRecorder(folder);
        }

        #endregion GUI Actions
    }
}
