using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Jalredex.MPJ6Controller.Hardware.AudioDevices;
using Microsoft.Win32;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Plays one audio file on one audio output device through SimplePlayer.
    /// </summary>
    public partial class SimplePlayerControl : UserControl
    {
        private string _playerName;
        private readonly SimplePlayer _player = new SimplePlayer();
        private readonly DispatcherTimer _timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(500) };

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
            _timer.Tick += (s, e) => ShowPosition();
        }

        public void Play()
        {
            _player.Play(DeviceInfo.MMDevice);
            _timer.Start();
        }

        public void Pause()
        {
            _player.Pause();
            _timer.Stop();
        }

        public void Stop()
        {
            _player.Stop();
            _timer.Stop();
            ShowPosition();
        }

        private void ShowPosition()
        {
            Slider_Position.Maximum = _player.TotalTime.TotalSeconds;
            Slider_Position.Value = _player.Position.TotalSeconds;
            TextBlock_Position.Text = _player.Position.ToString(@"hh\:mm\:ss") + " / " + _player.TotalTime.ToString(@"hh\:mm\:ss");
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog() { Filter = "Audio|*.wav;*.mp3;*.wma;*.aiff|*.*|*.*" };
            if (dialog.ShowDialog() == true)
            {
                Stop();
                _player.Open(dialog.FileName);
                TextBlock_FileName.Text = Path.GetFileName(dialog.FileName);
                ShowPosition();
            }
        }

        private void Slider_Position_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            _player.Position = TimeSpan.FromSeconds(Slider_Position.Value);
            ShowPosition();
        }

        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            Play();
        }

        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            Pause();
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            Stop();
        }
    }
}
