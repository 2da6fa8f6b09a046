using System;
using System.IO;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls
{
    /// <summary>
    /// Plays one audio file on one audio output device for SimplePlayerControl: open, play, pause, stop and position.
    /// </summary>
    public class SimplePlayer : IDisposable
    {
        private WaveStream _reader;
        private WasapiOut _output;

        public string FileName { get; private set; }

        public TimeSpan TotalTime
        {
            get { return _reader != null ? _reader.TotalTime : TimeSpan.Zero; }
        }

        public TimeSpan Position
        {
            get { return _reader != null ? _reader.CurrentTime : TimeSpan.Zero; }
            set
            {
                if (_reader != null)
                {
                    _reader.CurrentTime = value;
                }
            }
        }

        /// <summary>
        /// Opens the file: WAV files through WaveFileReader, the other formats through Media Foundation.
        /// </summary>
        public void Open(string fileName)
        {
            Dispose();
            if (Path.GetExtension(fileName).Equals(".wav", StringComparison.OrdinalIgnoreCase))
            {
                _reader = new WaveFileReader(fileName);
            }
            else
            {
                _reader = new MediaFoundationReader(fileName);
            }
            FileName = fileName;
        }

        public void Play(MMDevice device)
        {
            if (_reader == null)
            {
                return;
            }
            if (_output == null)
            {
                _output = new WasapiOut(device, AudioClientShareMode.Shared, true, 200);
                _output.Init(_reader);
            }
            _output.Play();
        }

        public void Pause()
        {
            if (_output != null)
            {
                _output.Pause();
            }
        }

        public void Stop()
        {
            if (_output != null)
            {
                _output.Stop();
                _output.Dispose();
                _output = null;
            }
            Position = TimeSpan.Zero;
        }

        public void Dispose()
        {
            Stop();
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
        }
    }
}
