using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Jalredex.MPJ6Controller.Gui.Controls.AudioControls;
using NAudio.Wave;
using NAudio.Wave.Asio;
using Xunit;

namespace MPJ6Tests.Controller
{
    /// <summary>
    /// Recording and playback drawers on their file side: MultitrackRecorder's channel writers (its constructor
    /// with terminals and its Start/Stop use WPF's DispatcherTimer and the ASIO driver, so the channels are given
    /// as InitChannels makes them and the buffers as the ASIO driver hands them) and SimplePlayer.
    /// </summary>
    public class RecordingPlaybackTests
    {
        private const int Samples = 4;

        private static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "mpj6-rec-" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>One channel per terminal as InitChannels makes them: index = terminal number - 1.</summary>
        private static MultitrackRecorderChannel Channel(int terminalNumber, bool student)
        {
            return new MultitrackRecorderChannel { Index = terminalNumber - 1, Enabled = student, Selected = student };
        }

        /// <summary>The sample n of the interface's channel c.</summary>
        private static float Sample(int c, int n)
        {
            return c / 32f + n / 1024f;
        }

        /// <summary>ASIO input buffers of the interface, one per channel.</summary>
        private static AsioAudioAvailableEventArgs Buffers(IntPtr[] buffers, AsioSampleType type)
        {
            for (int c = 0; c < buffers.Length; c++)
            {
                buffers[c] = Marshal.AllocHGlobal(Samples * sizeof(float));
                int channel = c;
                float[] values = Enumerable.Range(0, Samples).Select(n => Sample(channel, n)).ToArray();
                Marshal.Copy(values, 0, buffers[c], Samples);
            }
            return new AsioAudioAvailableEventArgs(buffers, new IntPtr[0], Samples, type);
        }

        /// <summary>Frees the buffers that Buffers allocated and deletes the recording folder.</summary>
        private static void FreeBuffersAndDeleteFolder(IntPtr[] buffers, string folder)
        {
            foreach (IntPtr buffer in buffers.Where(b => b != IntPtr.Zero))
            {
                Marshal.FreeHGlobal(buffer);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>The samples of a 16-bit WAV file, all channels interleaved.</summary>
        private static float[] ReadSamples(string fileName)
        {
            using (var reader = new WaveFileReader(fileName))
            {
                var samples = new List<float>();
                float[] frame;
                while ((frame = reader.ReadNextSampleFrame()) != null)
                {
                    samples.AddRange(frame);
                }
                return samples.ToArray();
            }
        }

        [Fact]
        public void MultitrackRecorder_WritesEachChannelToItsTerminalsFile_InTheDateFolder()
        {
            var channels = new List<MultitrackRecorderChannel> { Channel(3, true), Channel(1, true), Channel(2, false) };
            var recorder = new MultitrackRecorder(channels) { RecordingFolder = NewFolder() };
            var buffers = new IntPtr[MultitrackRecorder.DEFAULT_CHANNEL_COUNT];
            try
            {
                recorder.CreateWriters(channels, recorder.ChannelCount, false);
                recorder.OnAsioOutAudioAvailable(null, Buffers(buffers, AsioSampleType.Float32LSB));
                recorder.Dispose();

                string date = DateTime.Now.ToString("yyyy-MM-dd");
                Assert.Equal(Path.Combine(recorder.RecordingFolder, date), recorder.LastRecordingFolder);
                string[] files = Directory.GetFiles(recorder.LastRecordingFolder);
                Assert.Equal(2, files.Length);
                string terminal1 = files.Single(f => f.EndsWith(" Stanowisko01.wav"));
                string terminal3 = files.Single(f => f.EndsWith(" Stanowisko03.wav"));
                Assert.Matches(@"^" + date + @" \d\d_\d\d Stanowisko01\.wav$", Path.GetFileName(terminal1));
                float[] samples1 = ReadSamples(terminal1);
                float[] samples3 = ReadSamples(terminal3);
                for (int n = 0; n < Samples; n++)
                {
                    Assert.Equal(Sample(0, n), samples1[n], 3);
                    Assert.Equal(Sample(2, n), samples3[n], 3);
                }
            }
            finally
            {
                recorder.Dispose();
                FreeBuffersAndDeleteFolder(buffers, recorder.RecordingFolder);
            }
        }

        [Fact]
        public void MultitrackRecorder_SingleFile_WritesAllChannelsInterleaved()
        {
            var recorder = new MultitrackRecorder(new List<MultitrackRecorderChannel> { Channel(1, true) })
            {
                RecordingFolder = NewFolder(),
                SingleFile = true
            };
            var buffers = new IntPtr[MultitrackRecorder.DEFAULT_CHANNEL_COUNT];
            try
            {
                recorder.CreateWriters(recorder.Channels, recorder.ChannelCount, true);
                recorder.OnAsioOutAudioAvailable(null, Buffers(buffers, AsioSampleType.Float32LSB));
                recorder.Dispose();

                string file = Directory.GetFiles(recorder.LastRecordingFolder).Single();
                Assert.EndsWith(" Wiele stanowisk.wav", file);
                float[] samples = ReadSamples(file);
                Assert.Equal(Samples * buffers.Length, samples.Length);
                Assert.Equal(Sample(23, 0), samples[23], 3);
                Assert.Equal(Sample(0, 1), samples[24], 3);
            }
            finally
            {
                FreeBuffersAndDeleteFolder(buffers, recorder.RecordingFolder);
            }
        }

        [Fact]
        public void MultitrackRecorder_UnsupportedAsioSampleType_Throws()
        {
            var channels = new List<MultitrackRecorderChannel> { Channel(1, true) };
            var recorder = new MultitrackRecorder(channels) { RecordingFolder = NewFolder() };
            var buffers = new IntPtr[MultitrackRecorder.DEFAULT_CHANNEL_COUNT];
            try
            {
                recorder.CreateWriters(channels, recorder.ChannelCount, false);
                Assert.Throws<NotImplementedException>(() => recorder.OnAsioOutAudioAvailable(null, Buffers(buffers, AsioSampleType.Int32MSB)));
            }
            finally
            {
                recorder.Dispose();
                FreeBuffersAndDeleteFolder(buffers, recorder.RecordingFolder);
            }
        }

        [Fact]
        public void SimplePlayer_OpensWav_ReportsLengthAndPosition()
        {
            string fileName = Path.Combine(Path.GetTempPath(), "mpj6-play-" + Guid.NewGuid().ToString("N") + ".wav");
            using (var writer = new WaveFileWriter(fileName, new WaveFormat(8000, 16, 1)))
            {
                writer.Write(new byte[8000 * 2 * 3], 0, 8000 * 2 * 3);
            }
            var player = new SimplePlayer();
            try
            {
                player.Open(fileName);
                Assert.Equal(fileName, player.FileName);
                Assert.Equal(TimeSpan.FromSeconds(3), player.TotalTime);
                player.Position = TimeSpan.FromSeconds(2);
                Assert.Equal(TimeSpan.FromSeconds(2), player.Position);
                player.Stop();
                Assert.Equal(TimeSpan.Zero, player.Position);
            }
            finally
            {
                player.Dispose();
                File.Delete(fileName);
            }
        }
    }
}
