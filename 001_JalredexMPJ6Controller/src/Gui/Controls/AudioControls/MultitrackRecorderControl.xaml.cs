using System;
using System.Windows;
using System.Windows.Controls;
using Jalredex.MPJ6Controller.Hardware.Terminals;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Records the terminals' channels of the multitrack audio interface through MultitrackRecorder.
    /// </summary>
    public partial class MultitrackRecorderControl : UserControl
    {
        private readonly MultitrackRecorder _recorder;
        private string _recorderName;

        public string RecorderName
        {
            get { return _recorderName; }
            set
            {
                _recorderName = value;
                TextBlock_RecorderName.Text = value;
            }
        }

        public string RecordingFolder
        {
            get { return _recorder.RecordingFolder; }
            set { _recorder.RecordingFolder = value; }
        }

        public MultitrackRecorderControl(TerminalCollection terminals)
        {
            InitializeComponent();
            _recorder = new MultitrackRecorder(terminals);
            _recorder.RecordingTimeChanged += Recorder_RecordingTimeChanged;
            _recorder.RecordingBlinkChanged += Recorder_RecordingBlinkChanged;
            ItemsControl_Channels.ItemsSource = _recorder.Channels;
        }

        public void Stop()
        {
            _recorder.Stop();
        }

        private void Recorder_RecordingTimeChanged(TimeSpan time)
        {
            TextBlock_RecordingTime.Text = time.ToString(@"hh\:mm\:ss");
        }

        private void Recorder_RecordingBlinkChanged(bool blink)
        {
            Ellipse_Recording.Visibility = blink ? Visibility.Visible : Visibility.Hidden;
        }

        private void RecordButton_Click(object sender, RoutedEventArgs e)
        {
            _recorder.SingleFile = CheckBox_SingleFile.IsChecked == true;
            TextBlock_RecordingTime.Text = "00:00:00";
            _recorder.Start();
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            _recorder.Stop();
        }
    }
}
