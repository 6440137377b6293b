// Stand-in for NAudio's winmm.dll speaker (WaveOut), which these machines lack: what it plays in real time goes to a .wav file.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace NAudio.Wave
{
    public struct WaveOutCapabilities
    {
        public string ProductName { get; internal set; }
    }

    public class WaveOut : IDisposable
    {
        public static int DeviceCount => 2;

        public static WaveOutCapabilities GetCapabilities(int devNumber)
        {
            if (devNumber < 0 || devNumber >= DeviceCount) throw new InvalidOperationException("No speaker " + devNumber);
            return new WaveOutCapabilities { ProductName = "Stand-in Speaker " + (devNumber + 1) };
        }

        static int fileCount;

        public int DeviceNumber { get; set; } = -1;
        /// <summary>
        /// Stored but not used here. Playback reads 50 ms chunks on a fixed 50 ms clock (800 bytes
        /// at 8000 Hz 16-bit mono), whereas NAudio's WaveOut sizes its buffers from this latency.
        /// </summary>
        public int DesiredLatency { get; set; } = 300;
        public PlaybackState PlaybackState { get; private set; }
        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        readonly object gate = new object();
        IWaveProvider provider;
        WaveFileWriter writer;
        Thread thread; // the running player; it ends when this no longer points at it

        public void Init(IWaveProvider waveProvider)
        {
            GetCapabilities(DeviceNumber == -1 ? 0 : DeviceNumber);
            Stop();
            provider = waveProvider;
        }

        public void Play()
        {
            if (provider == null) throw new InvalidOperationException("Init first");
            lock (gate)
            {
                if (thread != null) return;
                string dir = Environment.GetEnvironmentVariable("VCAPSTREAM_WAVE_OUT_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.GetTempPath();
                Directory.CreateDirectory(dir);
                string name = $"waveout-{Math.Max(DeviceNumber, 0)}-{DateTime.Now:yyyyMMdd-HHmmss-fff}-{Interlocked.Increment(ref fileCount)}.wav";
                writer = new WaveFileWriter(Path.Combine(dir, name), provider.WaveFormat);
                thread = new Thread(Run) { IsBackground = true };
                PlaybackState = PlaybackState.Playing;
                thread.Start();
            }
        }

        public void Stop()
        {
            lock (gate)
            {
                thread = null;
                PlaybackState = PlaybackState.Stopped;
                writer?.Dispose();
                writer = null;
                Monitor.PulseAll(gate);
            }
        }

        public void Dispose() => Stop();

        void Run()
        {
            var me = Thread.CurrentThread;
            var format = provider.WaveFormat;
            int size = Math.Max(format.BlockAlign, format.AverageBytesPerSecond / 20 / format.BlockAlign * format.BlockAlign);
            var buffer = new byte[size];
            var clock = Stopwatch.StartNew();
            long n = 0;
            Exception error = null;
            try
            {
                while (true)
                    lock (gate)
                    {
                        long wait = ++n * 50 - clock.ElapsedMilliseconds;
                        if (thread == me && wait > 0) Monitor.Wait(gate, (int)wait);
                        if (thread != me) break;
                        int read = provider.Read(buffer, 0, size);
                        if (read <= 0) { Stop(); break; }
                        writer.Write(buffer, 0, read);
                        writer.Flush();
                    }
            }
            catch (Exception e)
            {
                error = e;
                lock (gate) if (thread == me) Stop();
            }
            // Raised on this background thread; NAudio's WaveOut raises PlaybackStopped through
            // its callback window, on the thread that created it.
            PlaybackStopped?.Invoke(this, new StoppedEventArgs(error));
        }
    }
}
