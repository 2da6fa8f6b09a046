using System.IO;
using System.Windows;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Hardware.AudioDevices;
using Microsoft.Win32;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Plays one audio file on one audio output device.
    /// </summary>
    public partial class SimplePlayerControl : UserControl
    {
        private string _playerName;
        private string _fileName;
        private WasapiOut _output;
        private MediaFoundationReader _reader;

        public string PlayerName
        {
            get { return _playerName; }
            set
            {
                _playerName = value;
                TextBlock_PlayerName.Text = value;
            }
        }

        public AudioDeviceInfo DeviceInfo { get; set; }

        public SimplePlayerControl()
        {
            InitializeComponent();
        }

        public void Play()
        {
            Stop();
            if (string.IsNullOrEmpty(_fileName))
            {
                return;
            }
            _reader = new MediaFoundationReader(_fileName);
            _output = new WasapiOut(DeviceInfo.MMDevice, AudioClientShareMode.Shared, true, 200);
            _output.Init(_reader);
            _output.Play();
        }

        public void Stop()
        {
            if (_output != null)
            {
                _output.Stop();
                _output.Dispose();
                _output = null;
            }
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
        }

        private void OpenButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Audio|*.wav;*.mp3;*.wma;*.aiff|*.*|*.*" };
            if (dialog.ShowDialog() == true)
            {
                _fileName = dialog.FileName;
                TextBlock_FileName.Text = Path.GetFileName(_fileName);
            }
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            Play();
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            Stop();
        }
    }
}
