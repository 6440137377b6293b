// Stand-in for the Accord.Video.DirectShow camera package, which the package registry does not serve: two generated cameras.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Accord.Video;

namespace Accord.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        internal FilterInfo(string name, string moniker) { Name = name; MonikerString = moniker; }
        public string Name { get; }
        public string MonikerString { get; }
    }

    public class FilterInfoCollection : List<FilterInfo>
    {
        internal const string Moniker = "@device:stand-in:";

        public FilterInfoCollection(Guid category)
        {
            // This stub returns two fixed generated cameras for the video input category and
            // nothing for any other, unlike Accord, which lists the DirectShow devices installed
            // on the machine.
            if (category == FilterCategory.VideoInputDevice)
                for (int i = 1; i <= 2; i++)
                    Add(new FilterInfo("Stand-in Camera " + i, Moniker + i));
        }
    }

    public class VideoCapabilities
    {
        internal VideoCapabilities(int w, int h, int fps) { FrameSize = new Size(w, h); AverageFrameRate = MaximumFrameRate = fps; }
        public Size FrameSize { get; }
        public int AverageFrameRate { get; }
        public int MaximumFrameRate { get; }
    }

    public class VideoCaptureDevice
    {
        readonly int m_nCam;
        readonly ManualResetEvent m_Stop = new ManualResetEvent(false);
        Thread m_Thread;

        public VideoCaptureDevice(string monikerString)
        {
            if (monikerString == FilterInfoCollection.Moniker + "1") m_nCam = 1;
            else if (monikerString == FilterInfoCollection.Moniker + "2") m_nCam = 2;
            else throw new ArgumentException("Unknown camera: " + monikerString);
            // Every camera in this stub reports the same three fixed modes, unlike Accord, which
            // reads the modes the device supports.
            VideoCapabilities = new[] { new VideoCapabilities(320, 240, 30), new VideoCapabilities(640, 480, 30), new VideoCapabilities(1280, 720, 15) };
        }

        public event NewFrameEventHandler NewFrame;
        public VideoCapabilities[] VideoCapabilities { get; }
        public VideoCapabilities VideoResolution { get; set; }
        public bool IsRunning => m_Thread != null && m_Thread.IsAlive;

        public void Start()
        {
            if (IsRunning) return;
            m_Stop.Reset();
            m_Thread = new Thread(Run) { IsBackground = true };
            m_Thread.Start();
        }

        public void SignalToStop() { m_Stop.Set(); }

        public void WaitForStop()
        {
            Thread t = m_Thread;
            if (t != null && t != Thread.CurrentThread) t.Join();
        }

        public void Stop() { SignalToStop(); WaitForStop(); }

        void Run()
        {
            VideoCapabilities cap = VideoResolution ?? VideoCapabilities[0];
            int w = cap.FrameSize.Width, h = cap.FrameSize.Height, box = h / 4;
            Stopwatch sw = Stopwatch.StartNew();
            for (long n = 0; ; n++)
            {
                int wait = (int)(n * 1000 / cap.AverageFrameRate - sw.ElapsedMilliseconds);
                if (m_Stop.WaitOne(Math.Max(wait, 0))) break;
                using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format24bppRgb))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.Clear(m_nCam == 1 ? Color.Navy : Color.DarkGreen);
                        g.FillRectangle(Brushes.Orange, 0, (int)(n * 2 % h), w, 8);
                        g.FillRectangle(Brushes.Yellow, (int)(n * 4 % (w - box)), (h - box) / 2, box, box);
                        for (int i = 0; i < m_nCam; i++)
                            g.FillRectangle(Brushes.White, 8 + i * 16, 8, 10, 10);
                    }
                    NewFrame?.Invoke(this, new NewFrameEventArgs(bmp));
                }
            }
        }
    }
}
