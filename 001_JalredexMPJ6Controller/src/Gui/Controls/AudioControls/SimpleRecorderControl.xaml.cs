using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Hardware.AudioDevices;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Records one audio input device to a .wav file in the recording folder.
    /// </summary>
    public partial class SimpleRecorderControl : UserControl
    {
        private string _recorderName;
        private WasapiCapture _capture;
        private WaveFileWriter _writer;

        public string RecorderName
        {
            get { return _recorderName; }
            set
            {
                _recorderName = value;
                TextBlock_RecorderName.Text = value;
            }
        }

        public AudioDeviceInfo DeviceInfo { get; set; }

        public string RecordingFolder { get; set; }

        public SimpleRecorderControl()
        {
            InitializeComponent();
        }

        public void Record()
        {
            Stop();
            Directory.CreateDirectory(RecordingFolder);
            string fileName = Path.Combine(RecordingFolder, DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss") + " " + RemoveInvalidChars(RecorderName) + ".wav");

            _capture = new WasapiCapture(DeviceInfo.MMDevice);
            _writer = new WaveFileWriter(fileName, _capture.WaveFormat);
            _capture.DataAvailable += Capture_DataAvailable;
            _capture.StartRecording();
            TextBlock_FileName.Text = Path.GetFileName(fileName);
        }

        public void Stop()
        {
            if (_capture != null)
            {
                _capture.StopRecording();
                _capture.DataAvailable -= Capture_DataAvailable;
                _capture.Dispose();
                _capture = null;
            }
            if (_writer != null)
            {
                _writer.Dispose();
                _writer = null;
            }
        }

        private void Capture_DataAvailable(object sender, WaveInEventArgs e)
        {
            _writer?.Write(e.Buffer, 0, e.BytesRecorded);
        }

        private static string RemoveInvalidChars(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }

        private void RecordButton_Click(object sender, RoutedEventArgs e)
        {
            Record();
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            Stop();
        }
    }
}
