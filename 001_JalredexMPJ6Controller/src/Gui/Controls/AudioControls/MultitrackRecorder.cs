/*
 * Records the sound card's input channels through an ASIO driver into WAV files. Depending on
 * SingleFile, it writes either one interleaved file with all channels or one mono file for each
 * selected channel. Start opens the driver and creates the writers before playback begins, so the
 * audio callback always finds the writers it uses. The callback writes each buffer into the
 * _writers array, which is indexed by each channel's Index. Stop stops the driver, closes the
 * files and stops the timer. While recording, the timer raises an elapsed-seconds event and a
 * blink event that toggles every half second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jalredex.MPJ6Controller.Hardware.Terminals;
using Jalredex.MPJ6Controller.Localization;
using NAudio.Wave;
using System.Windows.Threading;

namespace Jalredex.MPJ6Controller.Gui.Controls.AudioControls {
    /// <summary>
    /// Channel Index values are zero-based input numbers on the device and also select the writer
    /// slot used for that channel.
    /// </summary>
    internal class MultitrackRecorder : IDisposable {
        public delegate void RecordingTimeChangedDelegate(TimeSpan time);
        public delegate void RecordingBlinkChangedDelegate(bool blink);

        /// <summary>
        /// Number of input channels the driver is opened with. In per-channel mode it is also the
        /// size of the writer array.
        /// </summary>
        public const int DEFAULT_CHANNEL_COUNT = 24;

        private const int RECORD_ONLY_SAMPLE_RATE = 44100;
        /// <summary>
        /// Timer period in milliseconds. Two ticks make one second of the displayed recording time.
        /// </summary>
        private const int TIMER_INTERVAL = 500;

        private readonly string DEVICE_DRIVER_NAME = "uTrack24 ASIO";
        private readonly string STR_TRACK = "Stanowisko";
        private readonly string STR_MULTITRACK = "Wiele stanowisk";

        /// <summary>
        /// In single-file mode this holds one writer. Otherwise it holds one slot per input, and
        /// slots for channels that are unselected or out of range stay null.
        /// </summary>
        private WaveFileWriter[] _writers;
        private NAudio.Wave.AsioOut _asioOut;
        private string _fileName;
        private int _timerTicks;

        private readonly DispatcherTimer _timer;

        private bool _recordingBlink;
        private int _recordingTime;

        public int ChannelCount { get; private set; }
        public bool SingleFile { get; set; }
        public List<MultitrackRecorderChannel> Channels { get; set; }
        public string RecordingFolder { get; set; }
        public string LastRecordingFolder { get; private set; }

        public event RecordingTimeChangedDelegate RecordingTimeChanged;
        public event RecordingBlinkChangedDelegate RecordingBlinkChanged;

        /// <summary>
        /// Chains to the list constructor first, so Channels is an empty list before InitChannels
        /// fills it and before the timer exists.
        /// </summary>
        public MultitrackRecorder(TerminalCollection terminals) : this(new List<MultitrackRecorderChannel>()) {
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(TIMER_INTERVAL);
            _timer.Tick += OnTimerTick;

            InitChannels(terminals);
        }

        /// <summary>
        /// Rejestrator dla podanych kanałów, bez zegara nagrywania (zapis kanałów do plików).
        /// </summary>
        internal MultitrackRecorder(List<MultitrackRecorderChannel> channels) {
            ChannelCount = DEFAULT_CHANNEL_COUNT;
            SingleFile = false;
            RecordingFolder = "";

            Channels = channels;
        }

        /// <summary>
        /// Inicjalizuje kanały nagrywania.
        /// </summary>
        private void InitChannels(TerminalCollection terminals) {
            foreach (TerminalBase terminal in terminals) {
                var chan = new MultitrackRecorderChannel();
                string trStr = Globalization.GetString("Page_TerminalsVolumeControlPage_Lab_Terminal_Number");
                chan.Name = String.Format("{0} {1}", trStr, terminal.Number);
                // Terminal numbers start at one, so terminal 1 maps to index 0, which is input
                // buffer 0 and writer slot 0.
                chan.Index = terminal.Number - 1;
                
                // Only student terminals start enabled and selected. Other terminals are listed
                // but are not recorded unless changed later.
                if (terminal is StudentTerminal) {
                    chan.Enabled = true;
                    chan.Selected = true;
                } else {
                    chan.Enabled = false;
                    chan.Selected = false;
                }
                
                Channels.Add(chan);
            }
        }

        /// <summary>
        /// Czyszczenie zasobów.
        /// </summary>
        public void Dispose() {
            if (_asioOut != null) {
                _asioOut.Dispose();
                _asioOut = null;
            }
            if (_writers != null) {
                foreach (WaveFileWriter writer in _writers) {
                    if (writer != null) {
                        writer.Dispose();
                    }
                }
                _writers = null;
            }
        }

        /// <summary>
        /// Start nagrywania.
        /// </summary>
        public void Start() {
            // Detaching the handler and disposing the old driver keeps repeated Start calls from
            // stacking callbacks on a stale instance.
            if (_asioOut != null) {
                _asioOut.AudioAvailable -= OnAsioOutAudioAvailable;
                _asioOut.Dispose();
                _asioOut = null;
            }
            if (_asioOut == null) {
                _asioOut = new AsioOut(DEVICE_DRIVER_NAME);
                _asioOut.InputChannelOffset = 0;
                // Passing no wave provider opens the driver for input only, with ChannelCount
                // inputs at 44100 Hz.
                _asioOut.InitRecordAndPlayback(null, ChannelCount, RECORD_ONLY_SAMPLE_RATE);
                _asioOut.AudioAvailable += OnAsioOutAudioAvailable;
            }
            // Writers must exist before Play, because the callback indexes _writers directly.
            CreateWriters(Channels, ChannelCount, SingleFile);
            _asioOut.Play();
            _timerTicks = 0;
            _recordingTime = 0;
            // The blink starts in its on state and is reported at once, rather than waiting for
            // the first tick.
            _recordingBlink = true;
            NotifyRecordingBlinkChanged();
            _timer.Start();
        }

        internal void CreateWriters(List<MultitrackRecorderChannel> channels, int recordChannelCount, bool singleFile) {
            // Files go into a subfolder of RecordingFolder named after today's date, which is
            // created here if it is missing.
            CreateDateSubDir(RecordingFolder);
            if (singleFile) {
                _writers = new WaveFileWriter[1];
                var date = GetDateString();
                var time = GetTimeString();
                LastRecordingFolder = Path.Combine(RecordingFolder, date);
                _fileName = Path.Combine(LastRecordingFolder, date + " " + time + " " + STR_MULTITRACK + ".wav");
                // The file's channel count equals ChannelCount, matching the interleaved buffers
                // written by the callback.
                _writers[0] = new WaveFileWriter(_fileName, new WaveFormat(RECORD_ONLY_SAMPLE_RATE, recordChannelCount));
            } else {
                _writers = new WaveFileWriter[recordChannelCount];
                foreach (MultitrackRecorderChannel chan in channels) {
                    int i = chan.Index;
                    // Channels whose Index is outside the array are skipped, as are unselected
                    // channels.
                    if (i < recordChannelCount && chan.Selected) {
                        var date = GetDateString();
                        var time = GetTimeString();
                        LastRecordingFolder = Path.Combine(RecordingFolder, date);
                        // The {3,2:D2} item pads the track number to two digits. For example,
                        // Index 4 becomes track "05" and Index 11 becomes "12".
                        _fileName = Path.Combine(LastRecordingFolder, string.Format("{0} {1} {2}{3,2:D2}.wav", date, time, STR_TRACK, i + 1));

                        _writers[i] = new WaveFileWriter(_fileName, new WaveFormat(RECORD_ONLY_SAMPLE_RATE, 1));
                    }
                }
            }
        }

        private void CreateDateSubDir(string dir) {
            var date = GetDateString();
            var fullpath = Path.Combine(dir, date);
            if (!Directory.Exists(fullpath)) {
                Directory.CreateDirectory(fullpath);
            }
        }

        /// <summary>
        /// Zwraca datę w postaci rok-miesiąc-dzień.
        /// </summary>
        private string GetDateString() {
            return DateTime.Now.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Zwraca czas w postaci godzina_minuta.
        /// </summary>
        private string GetTimeString() {
            return DateTime.Now.ToString("HH_mm");
        }

        internal void OnAsioOutAudioAvailable(object sender, AsioAudioAvailableEventArgs e) {
            if (SingleFile) {
                // The interleaved buffer already contains every opened input in order, so it is
                // written unchanged.
                float[] samples = e.GetAsInterleavedSamples();
                _writers[0].WriteSamples(samples, 0, samples.Length);
            } else {
                foreach (MultitrackRecorderChannel chan in Channels) {
                    int i = chan.Index;
                    // Enabled is checked only here, not when writers are created. A selected but
                    // disabled channel therefore gets an empty file.
                    if (chan.Enabled && chan.Selected && i < _writers.Length && _writers[i] != null) {
                        float[] samples = GetSamples(e, i);
                        // Each call writes exactly one buffer's worth of samples for this channel.
                        _writers[i].WriteSamples(samples, 0, e.SamplesPerBuffer);
                    }
                }
            }
        }

        /// <summary>
        /// Na podstawie https://github.com/naudio/NAudio/issues/594
        /// Na podstawie https://sourceforge.net/p/naudio/discussion/616501/thread/bc3ec011/
        /// </summary>
        private unsafe float[] GetSamples(AsioAudioAvailableEventArgs e, int channelIndex) {
            var result = new float[e.SamplesPerBuffer];
            if (result.Length < e.SamplesPerBuffer) {
                throw new ArgumentException("Buffer not big enough");
            }
            int ret = 0;
            switch (e.AsioSampleType) {
                case NAudio.Wave.Asio.AsioSampleType.Int32LSB:
                for (int n = 0; n < e.SamplesPerBuffer; n++) {
                    // A full-scale positive 32-bit sample divides to exactly 1.0.
                    result[ret++] = ((int*)e.InputBuffers[channelIndex])[n] / (float)int.MaxValue;
                }
                break;

                case NAudio.Wave.Asio.AsioSampleType.Int16LSB:
                for (int n = 0; n < e.SamplesPerBuffer; n++) {
                    result[ret++] = ((short*)e.InputBuffers[channelIndex])[n] / (float)short.MaxValue;
                }
                break;

                case NAudio.Wave.Asio.AsioSampleType.Int24LSB: {
                    for (int n = 0; n < e.SamplesPerBuffer; n++) {
                        // 24-bit samples are packed three bytes apiece, so sample n starts at byte
                        // offset n*3.
                        byte* pSample = (byte*)e.InputBuffers[channelIndex] + n * 3;
                        // Bytes are little-endian, and the top byte is read as signed so the sign
                        // extends. For example, bytes 00 00 80 give -128<<16 = -8388608, which
                        // becomes -1.0.
                        Int32 sample = (pSample[0] << 0) | (pSample[1] << 8) | (((sbyte*)pSample)[2] << 16);
                        result[ret++] = sample / 8388608.0F;
                    }
                }
                break;

                case NAudio.Wave.Asio.AsioSampleType.Float32LSB:
                    for (int n = 0; n < e.SamplesPerBuffer; n++) {
                        // Each 32-bit slot is reinterpreted as a float and copied without scaling.
                        result[ret++] = *(float*)((int*)e.InputBuffers[channelIndex] + n);
                    }
                    break;

                default:
                    // Any other format throws from inside the audio callback.
                    throw new NotImplementedException(string.Format("ASIO Sample Type {0} not supported", e.AsioSampleType));
            }
            return result;
        }

        /// <summary>
        /// Zakończenie nagrywania.
        /// </summary>
        public void Stop() {
            // The driver is only stopped here. It is released by the next Start or by Dispose.
            if (_asioOut != null) {
                _asioOut.Stop();
            }
            // Disposing each writer closes its WAV file. Setting the array to null lets Stop run
            // more than once without touching closed writers.
            if (_writers != null) {
                foreach (WaveFileWriter writer in _writers) {
                    if (writer != null) {
                        writer.Dispose();
                    }
                }
                _writers = null;
            }
            _timer.Stop();
            _recordingBlink = false;
            NotifyRecordingBlinkChanged();
        }

        private void OnTimerTick(object sender, EventArgs e) {
            // Seconds advance on every second tick. For example, ticks 1 and 2 make the time 1 s,
            // and ticks 3 and 4 make it 2 s.
            _timerTicks++;
            if (_timerTicks >= 2) {
                _timerTicks = 0;
                _recordingTime++;
                if (RecordingTimeChanged != null) {
                    RecordingTimeChanged(TimeSpan.FromSeconds(_recordingTime));
                }
            }
            // The blink flips on every tick, so it changes state every 500 ms.
            _recordingBlink = !_recordingBlink;
            NotifyRecordingBlinkChanged();
        }

        private void NotifyRecordingBlinkChanged() {
            // The event is raised only when at least one handler is attached.
            if (RecordingBlinkChanged != null) {
                RecordingBlinkChanged(_recordingBlink);
            }
        }
    }
}
