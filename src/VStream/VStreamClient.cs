/*
 * Connects to a stream server through CTcpClient, sends a GET or CALL request line, and parses the
 * reply a chunk at a time: each chunk is appended to a growable buffer, and OnReceive steps the
 * m_RecvSeq state machine through the status line, the parameter line, and then repeated boundary,
 * type, length, blank-line, body and trailer steps. Decoded JPEG frames and raw audio go out
 * through the callbacks. In MODE_CALL, once the server answers 200 OK, the client sends its own
 * parameter line, and AddFrame and AddSound then frame parts in the same layout OnReceive reads.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using TcpClientServer;
using VCapStream;

namespace VStream
{
    /// <summary>
    /// Client of VStreamServer. MODE_GET views the server's picture and sound; MODE_CALL also
    /// sends its own, framed as the server frames its parts.
    /// </summary>
    public sealed class VStreamClient : IDisposable
    {
        //  受信バッファサイズ
        public const int INBUF_SIZE = 4096;

        //  フィールド
        private bool m_bOpened;
        /// <summary>
        /// This is true only in MODE_CALL, after the server's 200 OK line has been seen and the
        /// client's own parameter line sent. AddFrame and AddSound refuse to send until then.
        /// </summary>
        private bool m_bSending;
        private eClientMode m_eMode;
        private int m_nWidth;
        private int m_nHeight;
        private int m_nFrameRate;
        private int m_nAudioSampleRate;
        private byte[] m_RecvBuf;
        /// <summary>
        /// Unread received bytes are m_RecvBuf[m_nRecvPos .. m_nRecvLen). ReadLine and the body
        /// step advance m_nRecvPos, and WriteBuffer moves the unread bytes back to index 0 before
        /// appending.
        /// </summary>
        private int m_nRecvLen;
        private int m_nRecvPos;
        private int m_nLength;
        private byte m_byBcc;
        /// <summary>
        /// This is set only when the part's Content-Bcc parsed as a hex byte; when it is false the
        /// body is delivered without a checksum check.
        /// </summary>
        private bool m_bEnableBcc;
        private eRecvSeq m_RecvSeq;
        private string m_sBoundary;
        private string m_sAudioBoundary;
        /// <summary>
        /// Held around each client.Send, so calls from different threads hand whole buffers to the
        /// socket one at a time.
        /// </summary>
        private object m_lockSend;
        private CTcpClient m_Client;

        //---------------------------------------
        //  コールバック関数
        //---------------------------------------
        private ConnectCallback Connect_CB;
        private DisconnectCallback Disconnect_CB;
        private FrameCallback Frame_CB;
        private AudioCallback Audio_CB;
        private ErrorCallback Err_CB;

        public delegate void ConnectCallback(int width, int height, int fps, int audio_sample_rate);
        public delegate void DisconnectCallback();
        public delegate void FrameCallback(Bitmap bmp);
        public delegate void AudioCallback(byte[] data, Int32 len);
        public delegate void ErrorCallback(string msg);

        public VStreamClient()
        {
            m_bOpened = false;
            m_bSending = false;
            m_eMode = eClientMode.MODE_NONE;
            m_RecvBuf = new byte[INBUF_SIZE];
            m_lockSend = new object();
            m_Client = null;
        }

        public void Dispose()
        {
            Close();
        }

        public void SetConnectCallback(ConnectCallback callback)
        {
            Connect_CB = callback;
        }

        public void SetDisconnectCallback(DisconnectCallback callback)
        {
            Disconnect_CB = callback;
        }

        public void SetFrameCallback(FrameCallback callback)
        {
            Frame_CB = callback;
        }

        public void SetAudioCallback(AudioCallback callback)
        {
            Audio_CB = callback;
        }

        public void SetErrorCallback(ErrorCallback callback)
        {
            Err_CB = callback;
        }

        //  サーバへ接続 (width, height, fps, audio_sample_rate: MODE_CALL で送る自分の映像と音声)
        public bool Open(string host, int nPort, eClientMode mode, int width = 0, int height = 0, int fps = 0, int audio_sample_rate = 0)
        {
            if ((mode != eClientMode.MODE_GET) && (mode != eClientMode.MODE_CALL)) {
                return false;
            }
            // Drops any earlier connection so one instance can be reopened; the receive state
            // below is reset to match a fresh stream, including boundaries a previous server may
            // have replaced.
            Close();
            m_eMode = mode;
            m_nWidth = width;
            m_nHeight = height;
            m_nFrameRate = fps;
            m_nAudioSampleRate = audio_sample_rate;
            m_nRecvLen = 0;
            m_nRecvPos = 0;
            m_bSending = false;
            m_sBoundary = CGlobal.BOUNDARY_STR;
            m_sAudioBoundary = CGlobal.AUDIO_BOUNDARY_STR;
            m_RecvSeq = eRecvSeq.RECV_SEQ_NONE;

            m_Client = new CTcpClient();
            m_Client.ReceiveCallback += OnReceive;
            m_Client.CloseCallback += OnClose;
            m_Client.ErrorCallback += OnError;
            m_bOpened = true;
            // A failed connect closes again and returns false. After a connect, true is returned
            // without checking whether the request line was sent.
            if (!m_Client.Open(host, nPort)) {
                Close();
                return false;
            }
            string req = (mode == eClientMode.MODE_GET) ? "GET / HTTP/1.1\r\n\r\n" : "CALL / HTTP/1.1\r\n\r\n";
            Send(System.Text.Encoding.ASCII.GetBytes(req));
            return true;
        }

        //  切断
        public void Close()
        {
            // m_bOpened is cleared before the client is disposed, so if disposing raises OnClose,
            // the check there keeps Disconnect_CB from firing for a close this class started.
            m_bOpened = false;
            m_bSending = false;
            if (m_Client != null) {
                m_Client.Dispose();
                m_Client = null;
            }
        }

        public bool IsOpen()
        {
            return m_bOpened;
        }

        //  イメージ送信 (MODE_CALL)
        public int AddFrame(Image img)
        {
            // Returns -1 before the CALL handshake, in GET mode, after a close or for a null
            // image. Otherwise the image is encoded as JPEG and sent as one part.
            if (!m_bSending || (img == null)) {
                return -1;
            }
            MemoryStream strm = new MemoryStream();
            img.Save(strm, ImageFormat.Jpeg);
            return SendPart(CGlobal.BOUNDARY_STR, "image/jpeg", strm.ToArray(), (int)strm.Length);
        }

        //  サウンド送信 (MODE_CALL)
        public int AddSound(byte[] data, int len)
        {
            // len must not exceed data.Length, since SendPart copies len bytes from data.
            if (!m_bSending || (data == null)) {
                return -1;
            }
            return SendPart(CGlobal.AUDIO_BOUNDARY_STR, "audio/raw", data, len);
        }

        private int SendPart(string boundary, string type, byte[] data, int len)
        {
            // This builds the framing OnReceive expects: a CRLF, the boundary, a Content-Type
            // line, one 'Content-Bcc: XX; Content-Length: N' line, an empty line, the body, and a
            // CRLF. A 1200-byte body with checksum 0x3F gives 'Content-Bcc: 3F; Content-Length:
            // 1200'.
            string str = "\r\n" + boundary + "\r\n" + "Content-Type: " + type + "\r\n";
            str = str + "Content-Bcc: " + CUtil.CalcBcc(data, len).ToString("X2") + "; ";
            str = str + "Content-Length: " + len.ToString() + "\r\n\r\n";
            byte[] header = System.Text.Encoding.ASCII.GetBytes(str);
            byte[] part = new byte[header.Length + len + 2];
            Buffer.BlockCopy(header, 0, part, 0, header.Length);
            Buffer.BlockCopy(data, 0, part, header.Length, len);
            part[part.Length - 2] = 0x0D;
            part[part.Length - 1] = 0x0A;
            return Send(part) ? 0 : -1;
        }

        private bool Send(byte[] data)
        {
            lock (m_lockSend) {
                // m_Client is read once so the null check and Send use the same object, since
                // Close clears the field without taking this lock.
                CTcpClient client = m_Client;
                return (client != null) && client.Send(data, data.Length);
            }
        }

        //  サーバが切断した
        private void OnClose()
        {
            // Only the first close after Open reaches Disconnect_CB.
            if (m_bOpened) {
                m_bOpened = false;
                m_bSending = false;
                if (Disconnect_CB != null) {
                    Disconnect_CB();
                }
            }
        }

        private void OnError(int err, string msg)
        {
            if (Err_CB != null) {
                Err_CB(msg);
            }
        }

        //  サーバからの受信
        private void OnReceive(byte[] msg, int rcvlen)
        {
            // Each chunk is appended first. The loop then consumes every complete step the buffer
            // holds and returns as soon as a step lacks data, leaving unread bytes for the next
            // chunk.
            WriteBuffer(msg, rcvlen);
            while (true) {
                switch (m_RecvSeq) {
                    case eRecvSeq.RECV_SEQ_NONE:
                        {
                            //  サーバの応答
                            string str = ReadLine();
                            if (str == null) {
                                return;
                            }
                            // Lines without '200 OK' are skipped without error, so a non-200
                            // answer leaves the client waiting in this state.
                            if (str.IndexOf("HTTP/1.1 200 OK") >= 0) {
                                m_RecvSeq = eRecvSeq.RECV_SEQ_CONTENT;
                                if (m_eMode == eClientMode.MODE_CALL) {
                                    //  自分の映像と音声のヘッダーを送信
                                    string str1 = "HTTP/1.1 200 OK\r\n" + "Content-Type: multipert/x-mixed-replace; boundary=--boundary; audio_boundary=--audio_boundary; ";
                                    str1 = str1 + "image_size=" + m_nWidth.ToString() + "x" + m_nHeight.ToString() + "; frame_rate=" + m_nFrameRate.ToString();
                                    if (m_nAudioSampleRate > 0) {
                                        str1 = str1 + "; audio_sample_rate=" + m_nAudioSampleRate.ToString();
                                    }
                                    // audio_sample_rate is left out when the rate is 0 or less.
                                    // Sending is enabled right after this line is sent, whether or
                                    // not the send succeeded.
                                    Send(System.Text.Encoding.ASCII.GetBytes(str1 + "\r\n"));
                                    m_bSending = true;
                                }
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_CONTENT:
                        {
                            //  コンテントタイプ部の解析
                            string str = ReadLine();
                            if (str == null) {
                                return;
                            }
                            // Values missing from the line reach Connect_CB as 0. A size value of
                            // 640x480 gives 640 and 480, while a malformed size such as 640 alone
                            // sets both to 0.
                            int width = 0, height = 0, fps = 0, sample_rate = 0;
                            foreach (string item in str.Split(';')) {
                                string val = item.Trim();
                                if (val.StartsWith(CGlobal.BOUNDARY_KEY)) {
                                    m_sBoundary = val.Substring(CGlobal.BOUNDARY_KEY.Length);
                                } else if (val.StartsWith(CGlobal.AUDIO_BOUNDARY_KEY)) {
                                    m_sAudioBoundary = val.Substring(CGlobal.AUDIO_BOUNDARY_KEY.Length);
                                } else if (val.StartsWith(CGlobal.IMAGE_SIZE_KEY)) {
                                    string[] sims = val.Substring(CGlobal.IMAGE_SIZE_KEY.Length).Split('x');
                                    if ((sims.Length != 2) || !int.TryParse(sims[0], out width) || !int.TryParse(sims[1], out height)) {
                                        width = height = 0;
                                    }
                                } else if (val.StartsWith(CGlobal.FRAME_RATE_KEY)) {
                                    int.TryParse(val.Substring(CGlobal.FRAME_RATE_KEY.Length), out fps);
                                } else if (val.StartsWith(CGlobal.AUDIO_SAMPLE_RATE_KEY)) {
                                    int.TryParse(val.Substring(CGlobal.AUDIO_SAMPLE_RATE_KEY.Length), out sample_rate);
                                }
                            }
                            // Connect_CB runs once per connection, after the parameter line and
                            // before any part, since only Open returns the state to RECV_SEQ_NONE.
                            if (Connect_CB != null) {
                                Connect_CB(width, height, fps, sample_rate);
                            }
                            m_RecvSeq = eRecvSeq.RECV_SEQ_BOUNDARY;
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_BOUNDARY:
                        {
                            //  境界文字列を解析
                            string str = ReadLine();
                            if (str == null) {
                                return;
                            }
                            // Only exact matches count; the empty line before each boundary and
                            // any unknown line are skipped here.
                            if (str == m_sBoundary) {
                                m_RecvSeq = eRecvSeq.RECV_SEQ_TYPE;
                            } else if (str == m_sAudioBoundary) {
                                m_RecvSeq = eRecvSeq.RECV_SEQ_AUDIO_TYPE;
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_TYPE:
                    case eRecvSeq.RECV_SEQ_AUDIO_TYPE:
                        {
                            //  コンテントタイプ解析
                            string str = ReadLine();
                            if (str == null) {
                                return;
                            }
                            bool bImage = (m_RecvSeq == eRecvSeq.RECV_SEQ_TYPE);
                            // If the type line does not name the type expected for its boundary,
                            // the part is dropped. Its remaining lines and body bytes are then
                            // scanned as candidate boundary lines.
                            if (str.IndexOf(bImage ? "image/jpeg" : "audio/raw") >= 0) {
                                m_RecvSeq = bImage ? eRecvSeq.RECV_SEQ_LENGTH : eRecvSeq.RECV_SEQ_AUDIO_LENGTH;
                            } else {
                                m_RecvSeq = eRecvSeq.RECV_SEQ_BOUNDARY;
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_LENGTH:
                    case eRecvSeq.RECV_SEQ_AUDIO_LENGTH:
                        {
                            //  拡張ヘッダ解析 "Content-Bcc: XX; Content-Length: N"
                            string str = ReadLine();
                            if (str == null) {
                                return;
                            }
                            bool bImage = (m_RecvSeq == eRecvSeq.RECV_SEQ_LENGTH);
                            m_RecvSeq = eRecvSeq.RECV_SEQ_BOUNDARY;
                            m_bEnableBcc = false;
                            m_nLength = 0;
                            // 'Content-Bcc: 3F; Content-Length: 1200' sets m_byBcc to 0x3F with
                            // the check enabled, and m_nLength to 1200. A non-hex or missing Bcc
                            // turns the check off. A missing, unparsable or zero length leaves the
                            // state at the boundary search.
                            foreach (string item in str.Split(';')) {
                                int idx = item.IndexOf(':');
                                if (idx < 0) {
                                    continue;
                                }
                                string key = item.Substring(0, idx).Trim();
                                string val = item.Substring(idx + 1).Trim();
                                if (key == "Content-Bcc") {
                                    m_bEnableBcc = byte.TryParse(val, System.Globalization.NumberStyles.HexNumber, null, out m_byBcc);
                                } else if (key == "Content-Length") {
                                    int.TryParse(val, out m_nLength);
                                }
                            }
                            if (m_nLength > 0) {
                                m_RecvSeq = bImage ? eRecvSeq.RECV_SEQ_START : eRecvSeq.RECV_SEQ_AUDIO_START;
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_START:
                    case eRecvSeq.RECV_SEQ_AUDIO_START:
                        {
                            //  拡張ヘッダの終了
                            if (ReadLine() == null) {
                                return;
                            }
                            m_RecvSeq = (m_RecvSeq == eRecvSeq.RECV_SEQ_START) ? eRecvSeq.RECV_SEQ_IMAGE : eRecvSeq.RECV_SEQ_SOUND;
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_IMAGE:
                    case eRecvSeq.RECV_SEQ_SOUND:
                        {
                            //  データ受信
                            if (m_nRecvLen - m_nRecvPos < m_nLength) {
                                return;
                            }
                            byte[] data = new byte[m_nLength];
                            Buffer.BlockCopy(m_RecvBuf, m_nRecvPos, data, 0, m_nLength);
                            m_nRecvPos += m_nLength;
                            // A body whose checksum differs from the header is dropped silently,
                            // and parsing moves on as usual.
                            if (!m_bEnableBcc || (CUtil.CalcBcc(data, m_nLength) == m_byBcc)) {
                                if (m_RecvSeq == eRecvSeq.RECV_SEQ_IMAGE) {
                                    FrameReceive(data);
                                } else if (Audio_CB != null) {
                                    Audio_CB(data, m_nLength);
                                }
                            }
                            m_RecvSeq = eRecvSeq.RECV_SEQ_END;
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_END:
                        {
                            //  受信終了
                            if (ReadLine() == null) {
                                return;
                            }
                            m_RecvSeq = eRecvSeq.RECV_SEQ_BOUNDARY;
                        }
                        break;
                    default:
                        return;
                }
            }
        }

        //  Ｊｐｅｇイメージ
        private void FrameReceive(byte[] data)
        {
            Bitmap bmp;
            try {
                // The decoded image is copied into a new Bitmap so it no longer depends on the
                // MemoryStream, which GDI+ needs open for as long as an image loaded from a stream
                // is in use.
                using (MemoryStream strm = new MemoryStream(data)) {
                    using (Image img = Image.FromStream(strm)) {
                        bmp = new Bitmap(img);
                    }
                }
            } catch (Exception e) {
                if (Err_CB != null) {
                    Err_CB(e.Message);
                }
                return;
            }
            if (Frame_CB != null) {
                Frame_CB(bmp);
            }
            // The bitmap is disposed as soon as Frame_CB returns, so a handler that keeps the
            // frame must copy it.
            bmp.Dispose();
        }

        //  受信バッファ書き込み
        private void WriteBuffer(byte[] msg, int len)
        {
            // The unread tail is moved to the front, then the buffer grows to the larger of double
            // its size or the exact need. For example, 4096 bytes with pos 1000 and len 3000 shift
            // to len 2000; a 3000-byte chunk then needs 5000, so the buffer becomes 8192.
            if (m_nRecvPos > 0) {
                m_nRecvLen -= m_nRecvPos;
                Buffer.BlockCopy(m_RecvBuf, m_nRecvPos, m_RecvBuf, 0, m_nRecvLen);
                m_nRecvPos = 0;
            }
            if (m_nRecvLen + len > m_RecvBuf.Length) {
                Array.Resize(ref m_RecvBuf, Math.Max(m_RecvBuf.Length * 2, m_nRecvLen + len));      //  バッファ拡張
            }
            Buffer.BlockCopy(msg, 0, m_RecvBuf, m_nRecvLen, len);
            m_nRecvLen += len;
        }

        //  受信バッファから１行読み込み (改行がまだ無ければ null)
        private string ReadLine()
        {
            // Only the unread range is searched. The line is read as ASCII with a trailing CR
            // removed, so CRLF and bare LF both end a line, and a partial line stays buffered.
            int idx = Array.IndexOf(m_RecvBuf, (byte)0x0A, m_nRecvPos, m_nRecvLen - m_nRecvPos);
            if (idx < 0) {
                return null;
            }
            string str = System.Text.Encoding.ASCII.GetString(m_RecvBuf, m_nRecvPos, idx - m_nRecvPos).TrimEnd('\r');
            m_nRecvPos = idx + 1;
            return str;
        }
    }
}
