// Stand-in for the Accord.Video.FFMPEG package, which the package registry does not serve: hands frames and sound to the ffmpeg program.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Accord.Video.FFMPEG
{
    public enum VideoCodec { Default, MPEG4 }

    public enum AudioCodec { None, AAC }

    public class VideoFileWriter : IDisposable
    {
        readonly object m_Lock = new object();
        Process m_Proc;
        Stream m_Video;
        FileStream m_Audio;
        string m_sFile, m_sTmpVideo, m_sTmpAudio, m_sAudioArgs;
        int m_nWidth, m_nHeight;
        byte[] m_Buf;

        public bool IsOpen => m_Proc != null;

        public void Open(string fileName, int width, int height, Rational frameRate)
        {
            Open(fileName, width, height, frameRate, VideoCodec.Default, 0, AudioCodec.None, 0, 0, 0);
        }

        public void Open(string fileName, int width, int height, Rational frameRate, VideoCodec codec, int bitRate,
            AudioCodec audioCodec, int audioBitrate, int sampleRate, int channels)
        {
            lock (m_Lock)
            {
                Close();
                if (width <= 0 || height <= 0 || frameRate.Numerator <= 0 || frameRate.Denominator <= 0)
                    throw new ArgumentException("Bad frame size or rate");
                m_sFile = Path.GetFullPath(fileName);
                if (!Directory.Exists(Path.GetDirectoryName(m_sFile)))
                    throw new DirectoryNotFoundException("No folder for " + fileName);
                m_nWidth = width;
                m_nHeight = height;
                m_Buf = new byte[width * 3 * height];
                string output = m_sFile;
                // With audio, this stub writes video to a temporary file and keeps audio in a raw
                // file read as 16-bit little-endian samples. It muxes them into fileName only in
                // Close, so fileName does not exist before Close; Accord writes audio into the
                // output as frames arrive.
                if (audioCodec != AudioCodec.None)
                {
                    string tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                    output = m_sTmpVideo = tmp + ".mp4";
                    m_sTmpAudio = tmp + ".raw";
                    m_sAudioArgs = "-f s16le -ar " + sampleRate + " -ac " + channels + " -i \"" + m_sTmpAudio + "\" -c:a aac"
                        + (audioBitrate > 0 ? " -b:a " + audioBitrate : "");
                    m_Audio = File.Create(m_sTmpAudio);
                }
                // VideoCodec is ignored here: the stub always encodes mpeg4 with the external
                // ffmpeg program, fed raw BGR frames on standard input, whereas Accord encodes
                // in-process with the codec it is given.
                string args = "-f rawvideo -pix_fmt bgr24 -s " + width + "x" + height + " -r " + frameRate.Numerator + "/" + frameRate.Denominator
                    + " -i - -c:v mpeg4 " + (bitRate > 0 ? "-b:v " + bitRate : "-q:v 4") + " -pix_fmt yuv420p \"" + output + "\"";
                try
                {
                    m_Proc = Run(args, true);
                }
                catch (Win32Exception e)
                {
                    Close();
                    throw new IOException("Cannot start ffmpeg", e);
                }
                m_Video = m_Proc.StandardInput.BaseStream;
            }
        }

        public void WriteVideoFrame(Bitmap frame)
        {
            lock (m_Lock)
            {
                if (!IsOpen) throw new InvalidOperationException("Not open");
                if (frame.Width != m_nWidth || frame.Height != m_nHeight) throw new ArgumentException("Frame size differs");
                BitmapData bd = frame.LockBits(new Rectangle(0, 0, m_nWidth, m_nHeight), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                try
                {
                    for (int y = 0; y < m_nHeight; y++)
                        Marshal.Copy(bd.Scan0 + y * bd.Stride, m_Buf, y * m_nWidth * 3, m_nWidth * 3);
                }
                finally
                {
                    frame.UnlockBits(bd);
                }
                m_Video.Write(m_Buf, 0, m_Buf.Length);
            }
        }

        public void WriteAudioFrame(byte[] buffer)
        {
            lock (m_Lock)
            {
                if (!IsOpen) throw new InvalidOperationException("Not open");
                m_Audio?.Write(buffer, 0, buffer.Length);
            }
        }

        public void Close()
        {
            lock (m_Lock)
            {
                if (m_Proc != null)
                {
                    try { m_Video.Close(); } catch (IOException) { }
                    m_Proc.WaitForExit();
                    m_Proc.Dispose();
                    m_Proc = null;
                }
                if (m_Audio != null)
                {
                    long len = m_Audio.Length;
                    m_Audio.Dispose();
                    m_Audio = null;
                    if (File.Exists(m_sTmpVideo))
                    {
                        if (len > 0)
                            using (Process p = Run("-nostdin -i \"" + m_sTmpVideo + "\" " + m_sAudioArgs + " -c:v copy \"" + m_sFile + "\"", false))
                                p.WaitForExit();
                        else
                            File.Copy(m_sTmpVideo, m_sFile, true);
                    }
                    File.Delete(m_sTmpVideo);
                    File.Delete(m_sTmpAudio);
                }
            }
        }

        public void Dispose() { Close(); }

        static Process Run(string args, bool stdin)
        {
            ProcessStartInfo psi = new ProcessStartInfo("ffmpeg", "-y -loglevel error " + args) { UseShellExecute = false, RedirectStandardInput = stdin };
            return Process.Start(psi);
        }
    }
}
