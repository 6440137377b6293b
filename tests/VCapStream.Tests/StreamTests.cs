/*
 * Runs the VStream server and client against each other, or against hand-written peers, over
 * loopback TCP. Raw sockets speak the text protocol directly: a request line, then an HTTP status
 * line and a Content-Type line that announces the boundaries, image size, frame rate and audio
 * sample rate, then parts. Each part carries a boundary, a Content-Type, a hex Content-Bcc
 * checksum and a Content-Length. Callbacks write to locals that the tests poll through Wait.
 * Servers, clients and most sockets go into m_Owned, which is disposed after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using VStream;
using Xunit;

namespace VCapStream.Tests
{
    public class StreamTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this list only holds the objects of one
        /// test. They are disposed in the order they were added.
        /// </summary>
        private readonly List<IDisposable> m_Owned = new List<IDisposable>();

        public void Dispose()
        {
            m_Owned.ForEach(d => d.Dispose());
        }

        /// <summary>
        /// SpinUntil returns true as soon as done holds, or false once ms milliseconds pass. The
        /// callbacks polled here fire on other threads.
        /// </summary>
        private static bool Wait(Func<bool> done, int ms = 10000)
        {
            return SpinWait.SpinUntil(done, ms);
        }

        /// <summary>
        /// A plain orange picture; the receivers compare only its decoded size.
        /// </summary>
        private static Bitmap Picture(int w, int h)
        {
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp)) {
                g.Clear(Color.Orange);
            }
            return bmp;
        }

        private VStreamServer OpenServer(out int port, int audio = 16000)
        {
            VStreamServer server = new VStreamServer();
            m_Owned.Add(server);
            port = Ui.FreePort();
            // Asks for 320x240 at 15 fps with the given audio sample rate. The tests expect these
            // values back in the announced header.
            Assert.True(server.Open(port, 320, 240, 15, audio));
            // A lambda cannot capture an out parameter, so the port is copied to a local first.
            int probe = port;
            // Retries a connection until the listener accepts one. Each probe is closed at once,
            // so the server sees these short connections before the test's own.
            Assert.True(Wait(() => {
                try {
                    new TcpClient("127.0.0.1", probe).Close();
                    return true;
                } catch (SocketException) {
                    return false;
                }
            }));
            return server;
        }

        private static string ReadLine(Stream s)
        {
            StringBuilder sb = new StringBuilder();
            int c;
            // Reads one byte at a time so that no bytes past the line are consumed, because binary
            // part data follows the headers on the same stream. CR is dropped and LF ends the
            // line, so "HTTP/1.1 200 OK\r\n" yields "HTTP/1.1 200 OK". At end of stream it returns
            // whatever was read, possibly "".
            while ((c = s.ReadByte()) >= 0 && c != '\n') {
                if (c != '\r') sb.Append((char)c);
            }
            return sb.ToString();
        }

        private static byte[] ReadBytes(Stream s, int n)
        {
            byte[] buf = new byte[n];
            // Read may return fewer bytes than asked, so it loops. It throws if the stream ends
            // before n bytes arrive.
            for (int got = 0; got < n; ) {
                int r = s.Read(buf, got, n - got);
                if (r <= 0) throw new EndOfStreamException();
                got += r;
            }
            return buf;
        }

        private static string Part(string boundary, string type, byte[] data, byte bcc)
        {
            // Example: boundary "--boundary", type "image/jpeg", 3 data bytes and bcc 10 give
            // "\r\n--boundary\r\nContent-Type: image/jpeg\r\nContent-Bcc: 0A; Content-Length:
            // 3\r\n\r\n".
            return "\r\n" + boundary + "\r\nContent-Type: " + type + "\r\nContent-Bcc: " + bcc.ToString("X2") + "; Content-Length: " + data.Length + "\r\n\r\n";
        }

        private static void SendPart(Stream s, string boundary, string type, byte[] data, bool corrupt = false)
        {
            byte bcc = CUtil.CalcBcc(data, data.Length);
            // XOR with the nonzero 0x5A always changes the byte, so a corrupt header never matches
            // the data.
            byte[] head = Encoding.ASCII.GetBytes(Part(boundary, type, data, (byte)(corrupt ? bcc ^ 0x5A : bcc)));
            s.Write(head, 0, head.Length);
            s.Write(data, 0, data.Length);
            // The data is followed by CRLF, and the next part then adds its own leading CRLF.
            s.Write(new byte[] { 13, 10 }, 0, 2);
        }

        [Fact]
        public void Viewer_GetsHeaderThenJpegAndSoundParts()
        {
            int port;
            VStreamServer server = OpenServer(out port);
            int connected = 0;
            server.SetConnectCallback(id => connected = id);
            TcpClient tcp = new TcpClient("127.0.0.1", port);
            m_Owned.Add(tcp);
            Stream s = tcp.GetStream();
            // 18 is the byte length of the request text.
            s.Write(Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\n\r\n"), 0, 18);

            Assert.Equal("HTTP/1.1 200 OK", ReadLine(s));
            string content = ReadLine(s);
            // Contains rather than Equal, so whatever precedes the parameters on this line is not
            // checked.
            Assert.Contains("boundary=--boundary; audio_boundary=--audio_boundary; image_size=320x240; frame_rate=15; audio_sample_rate=16000", content);
            // The connect callback reports a nonzero id, which the test takes as the sign of a new
            // viewer.
            Assert.True(Wait(() => connected != 0));

            byte[] sound = Enumerable.Range(0, 640).Select(i => (byte)i).ToArray();
            // AddFrame and AddSound report success as 0.
            Assert.Equal(0, server.AddFrame(Picture(320, 240)));
            Assert.Equal(0, server.AddSound(sound, sound.Length));

            // Parts are expected in the order they were added: the picture first, then the sound.
            foreach (string type in new[] { "image/jpeg", "audio/raw" }) {
                // The blank line comes from the CRLF that opens every part.
                Assert.Equal("", ReadLine(s));
                Assert.Equal(type == "image/jpeg" ? "--boundary" : "--audio_boundary", ReadLine(s));
                Assert.Equal("Content-Type: " + type, ReadLine(s));
                // The line splits into "Content-Bcc: XX" and " Content-Length: N". Each value is
                // taken after the colon, the first parsed as hex and the second by int.Parse,
                // which accepts the leading space.
                string[] fields = ReadLine(s).Split(';');
                byte bcc = Convert.ToByte(fields[0].Split(':')[1].Trim(), 16);
                Assert.Equal("", ReadLine(s));
                byte[] data = ReadBytes(s, int.Parse(fields[1].Split(':')[1]));
                Assert.Equal(bcc, CUtil.CalcBcc(data, data.Length));
                if (type == "image/jpeg") {
                    // Only the picture's trailing CRLF is read. The loop ends after the sound, so
                    // its trailing bytes are left unread.
                    Assert.Equal("", ReadLine(s));
                    using (Image img = Image.FromStream(new MemoryStream(data))) {
                        Assert.Equal(new Size(320, 240), img.Size);
                    }
                } else {
                    // The 640 bytes wrap around: index 256 is cast to 0.
                    Assert.Equal(sound, data);
                }
            }
        }

        [Fact]
        public void GetClient_ReadsAnnouncedFormat_PicturesAndSound_AndServerClosing()
        {
            int port;
            VStreamServer server = OpenServer(out port);
            int viewer = 0;
            server.SetConnectCallback(id => viewer = id);
            VStreamClient client = new VStreamClient();
            m_Owned.Add(client);
            int[] format = null;
            Size frame = Size.Empty;
            byte[] sound = null;
            bool closed = false;
            // The client reports the width, height, frame rate and sample rate it parsed from the
            // server's header.
            client.SetConnectCallback((w, h, fps, rate) => format = new[] { w, h, fps, rate });
            client.SetFrameCallback(bmp => frame = bmp.Size);
            client.SetAudioCallback((data, len) => sound = data.Take(len).ToArray());
            client.SetDisconnectCallback(() => closed = true);

            Assert.True(client.Open("localhost", port, eClientMode.MODE_GET));
            // Both sides must see the connection: the server's callback and the client's parsed
            // format.
            Assert.True(Wait(() => viewer != 0 && format != null));
            Assert.Equal(new[] { 320, 240, 15, 16000 }, format);
            byte[] given = { 1, 2, 3, 4, 5, 6 };
            server.AddFrame(Picture(320, 240));
            server.AddSound(given, given.Length);
            Assert.True(Wait(() => sound != null && frame != Size.Empty));
            Assert.Equal(new Size(320, 240), frame);
            Assert.Equal(given, sound);

            // Closing the server must raise the client's disconnect callback.
            server.Close();
            Assert.True(Wait(() => closed));
        }

        [Fact]
        public void CallClient_RingsServer_AndItsPartsReachTheServer()
        {
            int port;
            // A sample rate of 0 is passed for the server's own audio in this test.
            VStreamServer server = OpenServer(out port, 0);
            int[] ring = null;
            Size frame = Size.Empty;
            byte[] sound = null;
            server.SetRingCallback((id, w, h, fps, rate) => ring = new[] { w, h, fps, rate });
            server.SetFrameCallback(bmp => frame = bmp.Size);
            server.SetAudioCallback((data, len) => sound = data.Take(len).ToArray());
            VStreamClient client = new VStreamClient();
            m_Owned.Add(client);
            Size received = Size.Empty;
            client.SetFrameCallback(bmp => received = bmp.Size);

            // In call mode the client announces its own format, 160x120 at 10 fps and 8000 Hz,
            // which the server's ring callback must report.
            Assert.True(client.Open("127.0.0.1", port, eClientMode.MODE_CALL, 160, 120, 10, 8000));
            // Sending is retried until AddFrame returns 0, and the ring is checked only after
            // that.
            Assert.True(Wait(() => client.AddFrame(Picture(160, 120)) == 0));
            Assert.True(Wait(() => ring != null));
            Assert.Equal(new[] { 160, 120, 10, 8000 }, ring);
            byte[] given = { 9, 8, 7, 6 };
            // Parts are sent again on every poll, so parts sent before the server is ready cannot
            // fail the test.
            Assert.True(Wait(() => {
                client.AddFrame(Picture(160, 120));
                client.AddSound(given, given.Length);
                return frame != Size.Empty && sound != null;
            }));
            Assert.Equal(new Size(160, 120), frame);
            Assert.Equal(given, sound);

            // A calling client also receives the server's pictures, here at the server's size of
            // 320x240.
            Assert.True(Wait(() => server.AddFrame(Picture(320, 240)) == 0 && received != Size.Empty));
            Assert.Equal(new Size(320, 240), received);
        }

        [Fact]
        public void PartsWithWrongBcc_AreDropped_AndTheNextArrives()
        {
            // Client side: a server that sends a corrupt picture part, then a good one.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the OS choose a port, which is read back from LocalEndpoint.
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            VStreamClient client = new VStreamClient();
            m_Owned.Add(client);
            List<Size> frames = new List<Size>();
            client.SetFrameCallback(bmp => frames.Add(bmp.Size));
            Assert.True(client.Open("127.0.0.1", port, eClientMode.MODE_GET));
            using (TcpClient peer = listener.AcceptTcpClient()) {
                Stream s = peer.GetStream();
                // The hand-written header announces 80x60 at 5 fps and gives no audio sample rate.
                byte[] hdr = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: multipert/x-mixed-replace; boundary=--boundary; audio_boundary=--audio_boundary; image_size=80x60; frame_rate=5\r\n");
                s.Write(hdr, 0, hdr.Length);
                MemoryStream jpeg = new MemoryStream();
                Picture(80, 60).Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The corrupt copy is sent first, so exactly one frame, from the good copy, may
                // arrive.
                SendPart(s, "--boundary", "image/jpeg", jpeg.ToArray(), true);
                SendPart(s, "--boundary", "image/jpeg", jpeg.ToArray());
                Assert.True(Wait(() => frames.Count > 0), "client");
                // The pause gives a wrongly accepted corrupt part time to show up in the list
                // before the count is checked.
                Thread.Sleep(200);
                Assert.Equal(new[] { new Size(80, 60) }, frames);
            }
            listener.Stop();

            // Server side: a caller that sends a corrupt sound part and a good one in one write; then
            // the same with picture parts.
            VStreamServer server = OpenServer(out port);
            List<byte[]> sounds = new List<byte[]>();
            server.SetAudioCallback((data, len) => sounds.Add(data.Take(len).ToArray()));
            frames.Clear();
            server.SetFrameCallback(bmp => frames.Add(bmp.Size));
            TcpClient tcp = new TcpClient("127.0.0.1", port);
            m_Owned.Add(tcp);
            Stream cs = tcp.GetStream();
            // 19 is the byte length of the CALL request.
            cs.Write(Encoding.ASCII.GetBytes("CALL / HTTP/1.1\r\n\r\n"), 0, 19);
            Assert.Equal("HTTP/1.1 200 OK", ReadLine(cs));
            // The server's Content-Type line is read and ignored.
            ReadLine(cs);
            Thread.Sleep(100);
            // After the server's reply, the caller sends its own header in the same form.
            byte[] call = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: multipert/x-mixed-replace; boundary=--boundary; audio_boundary=--audio_boundary; image_size=80x60; frame_rate=5; audio_sample_rate=8000\r\n");
            cs.Write(call, 0, call.Length);
            Thread.Sleep(100);
            MemoryStream two = new MemoryStream();
            // Both parts are built in one buffer and sent with one Write. After dropping the first
            // part, the server must find the second part in the same received data.
            SendPart(two, "--audio_boundary", "audio/raw", new byte[] { 1, 1, 1, 1 }, true);
            SendPart(two, "--audio_boundary", "audio/raw", new byte[] { 2, 3, 4, 5 });
            cs.Write(two.ToArray(), 0, (int)two.Length);
            Assert.True(Wait(() => sounds.Count > 0));
            Thread.Sleep(200);
            Assert.Equal(new[] { new byte[] { 2, 3, 4, 5 } }, sounds);
            MemoryStream pic = new MemoryStream();
            two = new MemoryStream();
            Picture(80, 60).Save(pic, System.Drawing.Imaging.ImageFormat.Jpeg);
            SendPart(two, "--boundary", "image/jpeg", pic.ToArray(), true);
            SendPart(two, "--boundary", "image/jpeg", pic.ToArray());
            cs.Write(two.ToArray(), 0, (int)two.Length);
            Assert.True(Wait(() => frames.Count > 0));
            Thread.Sleep(200);
            Assert.Equal(new[] { new Size(80, 60) }, frames);
        }

        [Fact]
        public void Server_EndsTheSession_WhenAViewerLeaves_OrItClosesTheViewer()
        {
            int port;
            VStreamServer server = OpenServer(out port);
            int connected = 0;
            List<int> gone = new List<int>();
            server.SetConnectCallback(id => connected = id);
            server.SetDisconnectCallback(id => { lock (gone) gone.Add(id); });
            // In the first round the viewer leaves; in the second the server drops it with
            // CloseClient.
            foreach (bool leaves in new[] { true, false }) {
                connected = 0;
                TcpClient tcp = new TcpClient("127.0.0.1", port);
                m_Owned.Add(tcp);
                // If the server never closes its side, the final ReadByte fails after 5 s instead
                // of hanging.
                tcp.ReceiveTimeout = 5000;
                Stream s = tcp.GetStream();
                s.Write(Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\n\r\n"), 0, 18);
                ReadLine(s);
                ReadLine(s);
                Assert.True(Wait(() => connected != 0));
                int id = connected;
                if (leaves) {
                    // Shutting down only the send side still lets the test read, so it can see the
                    // server close its end.
                    tcp.Client.Shutdown(SocketShutdown.Send);
                } else {
                    server.CloseClient(id);
                }
                // The disconnect is raised, and the server's side of the socket is closed.
                Assert.True(Wait(() => { lock (gone) return gone.Contains(id); }), leaves ? "viewer left" : "closed by the server");
                Assert.Equal(-1, s.ReadByte());
            }
        }

        [Fact]
        public void TcpClient_ClosedByItsOwnCloseHandler_WhenThePeerLeaves()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            TcpClientServer.CTcpClient client = new TcpClientServer.CTcpClient();
            m_Owned.Add(client);
            // The handler closes the client from inside its own close notification; the test needs
            // IsOpen to become false afterwards.
            client.CloseCallback += () => client.Close();
            Assert.True(client.Open("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
            // Accepting and closing at once makes the peer leave.
            listener.AcceptTcpClient().Close();
            listener.Stop();
            Assert.True(Wait(() => !client.IsOpen()));
        }

        [Fact]
        public void OpenFails_OnUnreachablePortOrBadMode()
        {
            VStreamClient client = new VStreamClient();
            m_Owned.Add(client);
            // Nothing listens on a fresh free port, so the connection is refused and Open returns
            // false.
            Assert.False(client.Open("127.0.0.1", Ui.FreePort(), eClientMode.MODE_GET));
            Assert.False(client.IsOpen());
            // MODE_NONE makes Open return false.
            Assert.False(client.Open("127.0.0.1", Ui.FreePort(), eClientMode.MODE_NONE));
        }
    }
}
