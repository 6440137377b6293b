// Stand-in for NAudio's winmm.dll microphone (WaveIn), which these machines lack: each device records a sine tone in real time.
using System;
using System.Diagnostics;
using System.Threading;

namespace NAudio.Wave
{
    public struct WaveInCapabilities
    {
        public string ProductName { get; internal set; }
    }

    public class WaveIn : IDisposable
    {
        /// <summary>
        /// Fixed at two devices; NAudio's WaveIn asks the system how many are present.
        /// </summary>
        public static int DeviceCount => 2;

        public static WaveInCapabilities GetCapabilities(int devNumber)
        {
            if (devNumber < 0 || devNumber >= DeviceCount) throw new InvalidOperationException("No microphone " + devNumber);
            return new WaveInCapabilities { ProductName = "Stand-in Microphone " + (devNumber + 1) };
        }

        public int DeviceNumber { get; set; }
        public WaveFormat WaveFormat { get; set; } = new WaveFormat(8000, 16, 1);
        public int BufferMilliseconds { get; set; } = 100;
        public event EventHandler<WaveInEventArgs> DataAvailable;
        public event EventHandler<StoppedEventArgs> RecordingStopped;

        readonly object gate = new object();
        Thread thread; // the running recorder; it ends when this no longer points at it

        public void StartRecording()
        {
            GetCapabilities(DeviceNumber);
            if (WaveFormat.BitsPerSample != 16) throw new InvalidOperationException("Only 16-bit PCM");
            lock (gate)
            {
                if (thread != null) throw new InvalidOperationException("Already recording");
                thread = new Thread(Run) { IsBackground = true };
                thread.Start();
            }
        }

        public void StopRecording()
        {
            lock (gate) { thread = null; Monitor.PulseAll(gate); }
        }

        public void Dispose() => StopRecording();

        void Run()
        {
            var me = Thread.CurrentThread;
            var format = WaveFormat;
            int ms = Math.Max(1, BufferMilliseconds), channels = format.Channels, rate = format.SampleRate;
            double step = 2 * Math.PI * (DeviceNumber == 0 ? 440 : 660) / rate;
            var clock = Stopwatch.StartNew();
            long n = 0, sample = 0;
            while (true)
            {
                lock (gate)
                {
                    long wait = ++n * ms - clock.ElapsedMilliseconds;
                    if (thread == me && wait > 0) Monitor.Wait(gate, (int)wait);
                    if (thread != me) break;
                }
                long end = n * ms * rate / 1000;
                var buffer = new byte[(end - sample) * format.BlockAlign];
                for (int i = 0; sample < end; sample++)
                {
                    short v = (short)(8000 * Math.Sin(step * sample));
                    for (int c = 0; c < channels; c++, i += 2) { buffer[i] = (byte)v; buffer[i + 1] = (byte)(v >> 8); }
                }
                // DataAvailable, and RecordingStopped below, are raised on this background thread;
                // NAudio's WaveIn raises them through its callback window, on the thread that
                // created it.
                DataAvailable?.Invoke(this, new WaveInEventArgs(buffer, buffer.Length));
            }
            RecordingStopped?.Invoke(this, new StoppedEventArgs(null));
        }
    }
}
