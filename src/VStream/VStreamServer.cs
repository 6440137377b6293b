/*
 * Sends JPEG frames and raw audio blocks to TCP clients as boundary-delimited parts, and parses
 * the same part format when a connected peer sends it back. Open creates a CTcpServer and wires
 * OnConnect, OnClose, OnReceive and OnError to it. OnConnect records each client with status 0;
 * that client's first message is answered with an HTTP-style header and sets status 1, after which
 * AddFrame and AddSound send to it. A later message containing "HTTP/1.1 200 OK" makes that client
 * the single receive source; its bytes go through m_RecvQueue into the state machine in OnReceive,
 * which walks header and boundary lines and hands part bodies to FrameReceive or AudioReceive,
 * which raise the frame and audio callbacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;
using TcpClientServer;
using VCapStream;

namespace VStream
{
    public sealed class VStreamServer : IDisposable
    {
        //  受信バッファサイズ(イメージ１枚あたり）
        public const int INBUF_SIZE = 4096;

        //  フィールド
        private bool m_bOpened;
        /// <summary>
        /// Size advertised to clients in the handshake; set by Open, or by FrameReceive from the
        /// first decoded frame when either value is zero.
        /// </summary>
        private int m_nWidth;
        private int m_nHeight;
        private int m_nFrameRate;
        private int m_nAudioSampleRate;
        /// <summary>
        /// Id of the client whose stream is being parsed; 0 means no receive source, and OnClose
        /// resets it to 0.
        /// </summary>
        private int m_nRcvId;
        private int m_nRcvWidth;
        private int m_nRcvHeight;
        private int m_nRcvFrameRate;
        /// <summary>
        /// Content-Length of the image part being received; FrameReceive stops collecting at this
        /// many bytes.
        /// </summary>
        private int m_nImgLength;
        private int m_nAudioLength;
        private int m_nRcvAudioSampleRate;
        /// <summary>
        /// Set only when an image_size value was parsed from the peer's header line;
        /// GetRecvFrameSize checks it.
        /// </summary>
        private bool m_bEnableRcvImgSize;
        private bool m_bEnableRcvAudioSampleRate;
        /// <summary>
        /// FIFO of received bytes from the receive source; ReadLine, FrameReceive and AudioReceive
        /// all consume from it.
        /// </summary>
        private Queue<byte> m_RecvQueue;
        /// <summary>
        /// Holds the bytes of a line that has not yet reached its LF, so a header line split across
        /// two receives is joined.
        /// </summary>
        private MemoryStream m_LineStream;
        private MemoryStream m_ImgStream;
        private MemoryStream m_AudioStream;
        /// <summary>
        /// Body buffer, allocated once at up to INBUF_SIZE and doubled in FrameReceive; reused for
        /// later parts and never shrunk.
        /// </summary>
        private byte[] m_ImgBuf;
        private int m_ImgBufIdx;
        private byte m_byImgBcc;
        /// <summary>
        /// True only when the current part header carried a hex checksum that parsed.
        /// </summary>
        private bool m_bEnbaleImgBcc;
        private byte[] m_AudioBuf;
        private int m_AudioBufIdx;
        private byte m_byAudioBcc;
        private bool m_bEnbaleAudioBcc;
        /// <summary>
        /// Current step of the receive state machine in OnReceive.
        /// </summary>
        private eRecvSeq m_RecvSeq;
        /// <summary>
        /// Set by FrameReceive when it takes the frame size from the first decoded image.
        /// </summary>
        private bool m_bRecvInited;
        /// <summary>
        /// Separate lock objects serialize AddFrame calls among themselves and AddSound calls among
        /// themselves.
        /// </summary>
        private object m_lockVideo = null;
        private object m_lockAudio = null;
        private CTcpServer m_Server;
        /// <summary>
        /// One record per connection; status is 0 until the first message is answered and 1
        /// afterwards, and only status 1 clients are sent media.
        /// </summary>
        private List<stClientInfo> m_ClientInf;
        /// <summary>
        /// Boundary lines taken from the peer's header; each received line is compared to them
        /// whole.
        /// </summary>
        private string m_sBoundary;
        private string m_sAudioBoundary;

        //---------------------------------------
        //  コールバック関数
        //---------------------------------------
        private ConnectCallback Connect_CB;
        private DisconnectCallback Disconnect_CB;
        private RingCallback Ring_CB;
        private FrameCallback Frame_CB;
        private AudioCallback Audio_CB;
        private ErrorCallback Err_CB;

        public delegate void ConnectCallback(int id);
        public delegate void DisconnectCallback(int id);
        public delegate void RingCallback(int id, int width, int height, int fps, int audio_sample_rate);
        public delegate void FrameCallback(Bitmap bmp);
        public delegate void AudioCallback(byte[] data, Int32 len);
        public delegate void ErrorCallback(string msg);

        //---------------------------------------
        //  クラス
        //---------------------------------------
        public VStreamServer()
        {
            // Audio sample rate defaults to 16000 until Open replaces it with its argument.
            m_bOpened = false;
            m_bRecvInited = false;

            m_RecvSeq = eRecvSeq.RECV_SEQ_NONE;
            m_RecvQueue = null;
            m_LineStream = null;
            m_ImgStream = null;
            m_AudioStream = null;
            m_AudioBuf = null;
            m_AudioBufIdx = 0;
            m_nAudioSampleRate = 16000;

            m_nWidth = 0;
            m_nHeight = 0;
            m_nFrameRate = 0;
            m_nRcvWidth = 0;
            m_nRcvHeight = 0;
            m_nRcvFrameRate = 0;
            m_nRcvAudioSampleRate = 16000;
            m_nImgLength = 0;
            m_nAudioLength = 0;
            m_nRcvId = 0;
            m_bEnableRcvImgSize = false;
            m_bEnableRcvAudioSampleRate = false;

            m_Server = null;
            m_ClientInf = null;

            m_lockVideo = new object();
            m_lockAudio = new object();

            Connect_CB = null;
            Disconnect_CB = null;
            Ring_CB = null;
            Frame_CB = null;
            Audio_CB = null;
            Err_CB = null;
        }

        /// <summary>
        /// Close checks m_bOpened, so running Dispose again from here after an explicit Dispose
        /// does no further closing.
        /// </summary>
        ~VStreamServer()
        {
            Dispose();
        }

        /// <summary>
        /// Disposes the server and client list through Close, then drops the lock objects.
        /// </summary>
        public void Dispose()
        {
            Close();
            m_lockVideo = null;
            m_lockAudio = null;
        }

        public void SetConnectCallback(ConnectCallback callback)
        {
            Connect_CB = callback;
        }

        public void SetDisconnectCallback(DisconnectCallback callback)
        {
            Disconnect_CB = callback;
        }

        public void SetRingCallback(RingCallback callback)
        {
            Ring_CB = callback;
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

        /// <summary>
        /// Returns the configured size, or the one learned from the first decoded frame; it always
        /// returns true.
        /// </summary>
        public bool GetFrameSize(out int width, out int height)
        {
            width = m_nWidth;
            height = m_nHeight;
            return true;
        }

        public bool GetFrameRate(out int fps)
        {
            fps = m_nFrameRate;
            return true;
        }

        /// <summary>
        /// Gives zeros and false until the peer's header supplied image_size or FrameReceive set
        /// m_bRecvInited.
        /// </summary>
        public bool GetRecvFrameSize(out int width, out int height)
        {
            if (m_bEnableRcvImgSize || m_bRecvInited) {
                width = m_nRcvWidth;
                height = m_nRcvHeight;
            } else {
                width = 0;
                height = 0;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Always succeeds; the rate is 0 until a frame_rate value has been parsed.
        /// </summary>
        public bool GetRecvFrameRate(out int fps)
        {
            fps = m_nRcvFrameRate;
            return true;
        }

        /// <summary>
        /// Gives zero and false unless an audio_sample_rate value was parsed from the peer's
        /// header.
        /// </summary>
        public bool GetRecvAudioSampleRate(out int sample_rate)
        {
            if (m_bEnableRcvAudioSampleRate) {
                sample_rate = m_nRcvAudioSampleRate;
            } else {
                sample_rate = 0;
                return false;
            }
            return true;
        }

        //  サーバポートをオープン
        public bool Open(int nPort, int width, int height, int fps, int audio_sample_rate = 0)
        {
            // The port must be in 1..65535 and the size positive; fps and audio_sample_rate are
            // not checked, and an audio rate of 0 leaves audio_sample_rate out of the handshake.
            if ((nPort <= 0) || (65535 < nPort)) {
                return false;
            }
            if ((width <= 0) || (height <= 0)) {
                return false;
            }
            // Reopening closes the current listener first, so a second Open replaces the server
            // and drops all client records.
            if (m_bOpened) {
                Close();
            }
            // Fresh queues and streams per Open, so partial data from an earlier session is not
            // parsed again.
            m_RecvQueue = new Queue<byte>();
            m_LineStream = new MemoryStream();
            m_ImgStream = new MemoryStream();
            m_AudioStream = new MemoryStream();
            m_AudioBuf = null;
            m_AudioBufIdx = 0;
            m_LineStream.SetLength(0);
            m_LineStream.Position = 0;
            m_ImgStream.SetLength(0);
            m_ImgStream.Position = 0;
            m_AudioStream.SetLength(0);
            m_AudioStream.Position = 0;

            m_nWidth = width;
            m_nHeight = height;
            m_nFrameRate = fps;
            m_nAudioSampleRate = audio_sample_rate;
            m_nRcvId = 0;
            m_nRcvWidth = 0;
            m_nRcvHeight = 0;
            m_nRcvFrameRate = 0;
            // All values learned from a peer are reset; fields a later header leaves out stay at
            // these zeros.
            m_nRcvAudioSampleRate = 0;
            m_bEnableRcvImgSize = false;
            m_bEnableRcvAudioSampleRate = false;
            m_RecvSeq = eRecvSeq.RECV_SEQ_NONE;

            m_ClientInf = new List<stClientInfo>();
            // A failure to construct the TCP server is reported as false.
            try {
                m_Server = new CTcpServer();
            } catch (Exception) {
                return false;
            }

            // Handlers are attached before Open on the port so the first connection and data
            // events reach this class.
            m_Server.ConnectCallback += OnConnect;
            m_Server.CloseCallback += OnClose;
            m_Server.ReceiveCallback += OnReceive;
            m_Server.ErrorCallback += OnError;

            // On failure the method returns false and m_bOpened stays false.
            if (!m_Server.Open(nPort)) {
                return false;
            }

            m_bRecvInited = false;
            m_bOpened = true;
            return true;
        }

        //  クライアント接続待ち受けをクローズ
        public void Close()
        {
            // Acts only while open; the receive buffers and learned values are kept until the next
            // Open resets them.
            if (m_bOpened) {
                if (m_Server != null) {
                    m_Server.Dispose();
                    m_Server = null;
                }
                if (m_ClientInf != null) {
                    m_ClientInf.Clear();
                    m_ClientInf = null;
                }
                m_bOpened = false;
            }
        }

        //  サーバがオープン中か
        public bool IsOpen()
        {
            return m_bOpened;
        }

        //  クライアント接続を切断
        public void CloseClient(int id)
        {
            // Only asks the server to close the connection; the client record is removed in
            // OnClose when the server reports the close.
            int idx = GetClientIdx(id);
            m_Server.CloseClient(id);
        }

        //  クライアント接続情報のIDからインデックスを取得
        public int GetClientIdx(int id)
        {
            // Linear search by id; returns -1 when absent. It needs the server open, since
            // m_ClientInf is null otherwise.
            for (int i = 0; i < m_ClientInf.Count; i++) {
                if (m_ClientInf[i].id == id) {
                    return i;
                }
            }
            return -1;
        }

        //  クライアント接続情報の接続アドレスでインデックスを取得
        public int GetClientIdx(string addr)
        {
            // Case-sensitive match on the stored address; with several connections from one
            // address the lowest index is returned.
            for (int i = 0; i < m_ClientInf.Count; i++) {
                if (m_ClientInf[i].addr.Equals(addr)) {
                    return i;
                }
            }
            return -1;
        }

        //  クライアント接続情報のIDから接続先アドレスを取得
        public string GetClientAddr(int id)
        {
            // Returns an empty string for an unknown id.
            string addr = "";
            int idx = GetClientIdx(id);
            if (idx >= 0) {
                addr = m_ClientInf[idx].addr;
            }
            return addr;
        }

        //  イメージ追加
        public int AddFrame(Image img)
        {
            // Returns -1 when not open or the image is null, and 0 otherwise, including when no
            // client was sent anything.
            if (m_bOpened == false) {
                return -1;
            }
            if ((m_Server == null) || (img == null)) {
                return -1;
            }
            // Nothing is encoded when there are no clients.
            if (m_Server.IsOpen() && (m_ClientInf.Count > 0)) {
                lock (m_lockVideo) {
                    int i;
                    string str1;
                    string str2;
                    int id;
                    byte bcc;
                    
                    //  イメージをバイトストリーム化してヘッダーを付加
                    MemoryStream strm = new MemoryStream();
                    img.Save(strm, ImageFormat.Jpeg);
                    byte[] img_buf = strm.GetBuffer();
                    // The checksum and Content-Length are computed over the same byte array that
                    // is then sent as the body.
                    bcc = CUtil.CalcBcc(img_buf, (int)img_buf.Length);
                    // Header example: "\r\n--boundary\r\nContent-Type: image/jpeg\r\nContent-Bcc:
                    // 3F; Content-Length: 1234\r\n\r\n". The receiving side reads the length after
                    // the last ':' and the checksum after the ':' that precedes the last ';', so
                    // this order must stay.
                    str1 = "\r\n" + "--boundary" + "\r\n" + "Content-Type: image/jpeg" + "\r\n";
                    str1 = str1 + "Content-Bcc: " + bcc.ToString("X2") + "; ";
                    str1 = str1 + "Content-Length: " + img_buf.Length.ToString() + "\r\n\r\n";
                    str2 = "\r\n";
                    byte[] header = System.Text.Encoding.ASCII.GetBytes(str1);
                    byte[] foot = System.Text.Encoding.ASCII.GetBytes(str2);

                    // Only clients whose first message has been answered (status 1) get the part;
                    // header, body and footer go out as three Send calls.
                    for (i = 0; i < m_ClientInf.Count; i++) {
                        if (m_ClientInf[i].status == 1) {
                            id = m_ClientInf[i].id;
                            //  データ送信
                            m_Server.Send(id, header, header.Length);
                            m_Server.Send(id, img_buf, img_buf.Length);
                            m_Server.Send(id, foot, foot.Length);
                        }
                    }
                }
            }

            return (int)(0);
        }

        //  サウンド追加
        public int AddSound(byte[] data, int len)
        {
            // Returns -1 when not open or data is null; len is used as given for the checksum and
            // the send, so it must not exceed data.Length.
            if (m_bOpened == false) {
                return -1;
            }
            if ((m_Server == null) || (data == null)) {
                return -1;
            }
            if (m_Server.IsOpen() && (m_ClientInf.Count > 0)) {
                lock (m_lockAudio) {
                    int i;
                    string str1;
                    string str2;
                    int id;

                    byte bcc = CUtil.CalcBcc(data, len);
                    // Same part layout as AddFrame but with the audio boundary and type, so the
                    // receiver's boundary comparison can tell the two kinds of part apart.
                    str1 = "\r\n" + "--audio_boundary" + "\r\n" + "Content-Type: audio/raw" + "\r\n";
                    str1 = str1 + "Content-Bcc: " + bcc.ToString("X2") + "; ";
                    str1 = str1 + "Content-Length: " + len.ToString() + "\r\n\r\n";
                    str2 = "\r\n";
                    byte[] header = System.Text.Encoding.ASCII.GetBytes(str1);
                    byte[] foot = System.Text.Encoding.ASCII.GetBytes(str2);

                    for (i = 0; i < m_ClientInf.Count; i++) {
                        if (m_ClientInf[i].status == 1) {
                            id = m_ClientInf[i].id;
                            m_Server.Send(id, header, header.Length);
                            m_Server.Send(id, data, len);
                            m_Server.Send(id, foot, foot.Length);
                        }
                    }
                }
            }

            return (int)(0);
        }

        //  クライアントの接続完了
        private void OnConnect(int id)
        {
            // New connections start at status 0, so they get no media until OnReceive has answered
            // their first message.
            stClientInfo inf = new stClientInfo();
            inf.id = id;
            inf.addr = "";
            inf.port = 0;
            inf.status = 0;
            m_Server.GetClientInfo(id, out inf.addr, out inf.port);
            m_ClientInf.Add(inf);
        }

        //  クライアントが切断された
        private void OnClose(int id)
        {
            // The callback runs before the record is removed, so GetClientAddr still finds the
            // address inside it.
            if (Disconnect_CB != null) {
                Disconnect_CB(id);
            }

            // Clearing the receive source lets a later "HTTP/1.1 200 OK" from another client claim
            // it.
            if (id == m_nRcvId) {
                m_nRcvId = 0;
            }

            int idx = GetClientIdx(id);
            if (idx >= 0) {
                m_ClientInf.RemoveAt(idx);
            }
        }

        //  クライアントからの受信
        private void OnReceive(int id, byte[] msg, int rcvlen)
        {
            // Data from an id with no record is ignored.
            int cli_idx = GetClientIdx(id);
            if (cli_idx < 0) {
                return;
            }

            // The first message from any client is answered the same way regardless of its
            // content.
            if (m_ClientInf[cli_idx].status == 0) {
                //  受信開始時には、クライアントからの要求の受け取りと応答
                string str = System.Text.Encoding.ASCII.GetString(msg);
                // With 640x480, 30 fps and 16000 Hz the header line ends "image_size=640x480;
                // frame_rate=30; audio_sample_rate=16000\r\n"; the CONTENT parser below reads
                // these fields in this order.
                string str1 = "HTTP/1.1 200 OK\r\n" + "Content-Type: multipert/x-mixed-replace; boundary=--boundary; audio_boundary=--audio_boundary; ";
                str1 = str1 + "image_size=" + m_nWidth.ToString() + "x" + m_nHeight.ToString() + "; frame_rate=" + m_nFrameRate.ToString();
                if (m_nAudioSampleRate > 0) {
                    str1 = str1 + "; audio_sample_rate=" + m_nAudioSampleRate.ToString();
                }
                str1 = str1 + "\r\n";
                byte[] body = System.Text.Encoding.ASCII.GetBytes(str1);
                m_Server.Send(id, body, body.Length);
                // The record is read, changed and written back to the list rather than changed in
                // place.
                stClientInfo inf = m_ClientInf[cli_idx];
                inf.status = 1;
                m_ClientInf[cli_idx] = inf;
                
                // The connect callback fires only for a request containing "GET", but status is
                // set to 1 either way, so other clients are sent media too.
                if (str.IndexOf("GET") >= 0) {
                    if (Connect_CB != null) {
                        Connect_CB(id);
                    }
                }
                return;
            }
            
            // Data from clients other than the receive source is dropped unless it contains the
            // response line. That message is queued whole and parsing restarts at CONTENT, whose
            // line search skips the status line.
            if (id != m_nRcvId) {
                string str = System.Text.Encoding.ASCII.GetString(msg);
                if (str.IndexOf("HTTP/1.1 200 OK") >= 0) {
                    ClearBuffer();
                    WriteBuffer(msg, rcvlen);
                    m_RecvSeq = eRecvSeq.RECV_SEQ_CONTENT;
                    m_nRcvId = id;
                }
                return;
            }

            // Each state consumes at least one byte or drains the queue into m_LineStream or the
            // body buffer, so the loop ends when the queue is empty; unfinished lines or bodies
            // resume on the next call.
            WriteBuffer(msg, rcvlen);
            while (m_RecvQueue.Count > 0) {
                switch (m_RecvSeq) {
                    case eRecvSeq.RECV_SEQ_CONTENT:
                        {
                            //  コンテントタイプ部の解析
                            string str = ReadLine();
                            if (str != null) {
                                int idx = str.IndexOf("boundary=");
                                if (idx >= 0) {
                                    str = str.Substring(idx + "boundary=".Length);
                                    idx = str.IndexOf(";");
                                    if (idx >= 0) {
                                        m_sBoundary = str.Substring(0, idx);
                                        idx = str.IndexOf("audio_boundary=", idx);
                                        if (idx >= 0) {
                                            str = str.Substring(idx + "audio_boundary=".Length);
                                            idx = str.IndexOf(";");
                                            if (idx >= 0) {
                                                m_sAudioBoundary = str.Substring(0, idx);
                                                idx = str.IndexOf("image_size=", idx);
                                            } else {
                                                m_sAudioBoundary = str;
                                            }
                                        } else {
                                            idx = str.IndexOf("image_size=", idx);
                                        }
                                        if (idx >= 0) {
                                            str = str.Substring(idx + "image_size=".Length);
                                            idx = str.IndexOf(";");
                                            string sim;
                                            if (idx >= 0) {
                                                sim = str.Substring(0, idx);
                                                idx = str.IndexOf("frame_rate=", idx);
                                            } else {
                                                sim = str;
                                            }
                                            string[] sims = sim.Split('x');
                                            if (sims.Length == 2) {
                                                int width;
                                                if (int.TryParse(sims[0], out width)) {
                                                    int height;
                                                    if (int.TryParse(sims[1], out height)) {
                                                        m_nRcvWidth = width;
                                                        m_nRcvHeight = height;
                                                        m_bEnableRcvImgSize = true;
                                                    }
                                                }
                                            }
                                        } else {
                                            idx = str.IndexOf("frame_rate=", idx);
                                        }
                                        if (idx >= 0) {
                                            str = str.Substring(idx + "frame_rate=".Length);
                                            idx = str.IndexOf(";");
                                            string fps;
                                            if (idx >= 0) {
                                                fps = str.Substring(0, idx);
                                                idx = str.IndexOf("audio_sample_rate=", idx);
                                            } else {
                                                fps = str;
                                            }
                                            int frame_rate;
                                            if (int.TryParse(fps, out frame_rate)) {
                                                m_nRcvFrameRate = frame_rate;
                                            }
                                        } else {
                                            idx = str.IndexOf("audio_sample_rate=", idx);
                                        }
                                        if (idx >= 0) {
                                            str = str.Substring(idx + "audio_sample_rate=".Length);
                                            idx = str.IndexOf(";");
                                            string src;
                                            if (idx >= 0) {
                                                src = str.Substring(0, idx);
                                            } else {
                                                src = str;
                                            }
                                            int sample_rate;
                                            if (int.TryParse(src, out sample_rate)) {
                                                m_nRcvAudioSampleRate = sample_rate;
                                                m_bEnableRcvAudioSampleRate = true;
                                            }
                                        }
                                    } else {
                                        // With no ';' after the boundary the rest of the line is
                                        // the boundary and the audio boundary falls back to
                                        // "--audio_boundary".
                                        m_sBoundary = str;
                                        m_sAudioBoundary = "--audio_boundary";
                                    }

                                    // Fields missing from the line keep their previous values,
                                    // which are zero after Open.
                                    if (Ring_CB != null) {
                                        Ring_CB(m_nRcvId, m_nRcvWidth, m_nRcvHeight, m_nRcvFrameRate, m_nRcvAudioSampleRate);
                                    }
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_BOUNDARY;
                                }
                            }
                        }
                        break;
                    // Lines are compared whole against both boundaries; the empty line from the
                    // "\r\n" that starts every part does not match and is skipped.
                    case eRecvSeq.RECV_SEQ_BOUNDARY:
                        {
                            //  境界文字列を解析
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    //  Boundary文字列判定
                                    if (str == m_sBoundary) {
                                        m_RecvSeq = eRecvSeq.RECV_SEQ_TYPE;
                                    } else if (str == m_sAudioBoundary) {
                                        m_RecvSeq = eRecvSeq.RECV_SEQ_AUDIO_TYPE;
                                    }
                                }
                            }
                        }
                        break;
                    // A line without "image/jpeg" leaves the state unchanged, so the following
                    // line is tried next.
                    case eRecvSeq.RECV_SEQ_TYPE:
                        {
                            //  コンテントタイプ解析
                            string str = ReadLine();
                            if (str != null) {
                                int idx = str.LastIndexOf("image/jpeg");
                                if (idx >= 0) {
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_LENGTH;
                                }
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_AUDIO_TYPE:
                        {
                            //  コンテントタイプ解析
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    int idx = str.LastIndexOf("audio/raw");
                                    if (idx >= 0) {
                                        m_RecvSeq = eRecvSeq.RECV_SEQ_AUDIO_LENGTH;
                                    }
                                }
                            }
                        }
                        break;
                    // For "Content-Bcc: 3F; Content-Length: 1234" the text after the last ':' is "
                    // 1234", giving 1234. The part before the last ';' gives " 3F", parsed as hex
                    // 0x3F. Without a ';' no checksum is checked, and a missing or non-positive
                    // length leaves the state unchanged.
                    case eRecvSeq.RECV_SEQ_LENGTH:
                        {
                            //  拡張ヘッダ解析
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    int idx = str.LastIndexOf(':');
                                    if (idx > 0) {
                                        string length = str.Substring(idx + 1);
                                        int len;
                                        if (int.TryParse(length, out len) && (len > 0)) {
                                            m_nImgLength = len;
                                            if (m_ImgBuf == null) {
                                                // Allocated only once; for a 10000-byte part it
                                                // starts at 4096, then FrameReceive grows it to 8192
                                                // and then to min(10000, 16384) = 10000.
                                                m_ImgBuf = new byte[Math.Min(m_nImgLength, INBUF_SIZE)];       //  バッファ確保
                                            }
                                            m_ImgBufIdx = 0;
                                            m_bEnbaleImgBcc = false;
                                            idx = str.LastIndexOf(';');
                                            if (idx >= 0) {
                                                str = str.Substring(0, idx);
                                                idx = str.LastIndexOf(':');
                                                length = str.Substring(idx + 1);
                                                byte bcc;
                                                if (byte.TryParse(length, System.Globalization.NumberStyles.HexNumber, null, out bcc)) {
                                                    m_byImgBcc = bcc;
                                                    m_bEnbaleImgBcc = true;
                                                }
                                            }
                                            m_ImgStream.SetLength(0);
                                            m_ImgStream.Position = 0;
                                            m_RecvSeq = eRecvSeq.RECV_SEQ_START;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_AUDIO_LENGTH:
                        {
                            //  拡張ヘッダ解析
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    int idx = str.LastIndexOf(':');
                                    if (idx > 0) {
                                        string length = str.Substring(idx + 1);
                                        int len;
                                        if (int.TryParse(length, out len) && (len > 0)) {
                                            m_nAudioLength = len;
                                            if (m_AudioBuf == null) {
                                                m_AudioBuf = new byte[Math.Min(m_nAudioLength, INBUF_SIZE)];       //  バッファ確保
                                            }
                                            m_AudioBufIdx = 0;
                                            m_bEnbaleAudioBcc = false;
                                            idx = str.LastIndexOf(';');
                                            if (idx >= 0) {
                                                str = str.Substring(0, idx);
                                                idx = str.LastIndexOf(':');
                                                length = str.Substring(idx + 1);
                                                byte bcc;
                                                if (byte.TryParse(length, System.Globalization.NumberStyles.HexNumber, null, out bcc)) {
                                                    m_byAudioBcc = bcc;
                                                    m_bEnbaleAudioBcc = true;
                                                }
                                            }
                                            m_RecvSeq = eRecvSeq.RECV_SEQ_AUDIO_START;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Consumes the blank line that ends the part headers, whatever it holds, so
                    // the body starts at the next byte.
                    case eRecvSeq.RECV_SEQ_START:
                        {
                            //  拡張ヘッダの終了
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_IMAGE;
                                }
                            }
                        }
                        break;
                    // Same as the image case: one line is consumed before the audio body is
                    // collected.
                    case eRecvSeq.RECV_SEQ_AUDIO_START:
                        {
                            //  拡張ヘッダの終了
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_SOUND;
                                }
                            }
                        }
                        break;
                    // FrameReceive returns true once the whole body has been consumed, whether the
                    // frame was delivered, failed its checksum or failed to decode.
                    case eRecvSeq.RECV_SEQ_IMAGE:
                        {
                            //  Ｊｐｅｇイメージ受信
                            if (id == m_nRcvId) {
                                if (FrameReceive()) {
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_END;
                                }
                            }
                        }
                        break;
                    case eRecvSeq.RECV_SEQ_SOUND:
                        {
                            //  サウンド受信
                            if (id == m_nRcvId) {
                                if (AudioReceive()) {
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_END;
                                }
                            }
                        }
                        break;
                    // Consumes the "\r\n" footer after the body before looking for the next
                    // boundary.
                    case eRecvSeq.RECV_SEQ_END:
                        {
                            //  Ｊｐｅｇ受信終了
                            if (id == m_nRcvId) {
                                string str = ReadLine();
                                if (str != null) {
                                    m_RecvSeq = eRecvSeq.RECV_SEQ_BOUNDARY;
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        //  通信エラー
        private void OnError(int id, int err, string msg)
        {
            // Only the message text is passed on; the id and error code are not.
            if (Err_CB != null) {
                Err_CB(msg);
            }
        }

        //  受信バッファ初期化
        private void ClearBuffer()
        {
            // Empties the queued bytes so data left from an earlier source is not parsed as the
            // new stream.
            m_RecvQueue.Clear();
        }

        //  受信バッファ書き込み
        private int WriteBuffer(byte[] msg, int len)
        {
            // Copies the first len bytes of msg into the queue and returns the queue size
            // afterwards.
            int i;
            for (i = 0; i < len; i++) {
                m_RecvQueue.Enqueue(msg[i]);
            }
            return m_RecvQueue.Count();
        }

        //  受信バッファから読み込み
        private string ReadLine()
        {
            // LF ends a line and CR is dropped anywhere, so "ab\r" then "\n" yields "ab". Returns
            // null when the queue empties first, keeping the partial line for the next call; an
            // empty line returns "".
            int dat;
            string str = null;
            while (m_RecvQueue.Count > 0) {
                dat = m_RecvQueue.Dequeue();
                if (dat == 0x0A) {
                    if (m_LineStream.Length > 0)
                        str = System.Text.Encoding.ASCII.GetString(m_LineStream.ToArray());
                    else
                        str = "";
                    m_LineStream.Position = 0;
                    m_LineStream.SetLength(0);
                    break;
                } else if (dat != 0x0D) {
                    try {
                        m_LineStream.WriteByte((byte)dat);
                    } catch (Exception e) {
                        if (Err_CB != null) {
                            Err_CB(e.Message);
                        }
                    }
                }
            }
            return str;
        }

        //  イメージ受信処理
        private bool FrameReceive()
        {
            // Takes bytes one at a time and stops at exactly m_nImgLength, leaving the following
            // footer in the queue; returns false if the queue empties first, and resumes at
            // m_ImgBufIdx on the next call.
            bool bResult = false;
            while (m_RecvQueue.Count > 0) {
                byte dat = m_RecvQueue.Dequeue();
                if (m_ImgBufIdx >= m_ImgBuf.Length) {
                    Array.Resize(ref m_ImgBuf, (int)Math.Min((long)m_nImgLength, (long)m_ImgBuf.Length * 2));       //  バッファ拡張
                }
                m_ImgBuf[m_ImgBufIdx] = dat;
                m_ImgBufIdx++;
                if (m_ImgBufIdx >= m_nImgLength) {
                    bool bOK = true;
                    if (m_bEnbaleImgBcc) {
                        byte bcc = CUtil.CalcBcc(m_ImgBuf, m_ImgBufIdx);
                        // On a checksum mismatch the part is dropped without a callback, but true
                        // is returned so parsing moves on.
                        if (bcc != m_byImgBcc) {
                            bOK = false;
                            bResult = true;
                        }
                    }
                    if (bOK) {
                        m_ImgStream.Write(m_ImgBuf, 0, m_ImgBufIdx);
                        m_ImgStream.Position = 0;
                        Image img;
                        try {
                            img = Image.FromStream(m_ImgStream);
                        } catch (Exception e) {
                            // A decode failure is reported through the error callback, the
                            // collected body is discarded and the part counts as finished.
                            if (Err_CB != null) {
                                Err_CB(e.Message);
                            }
                            m_ImgStream.SetLength(0);
                            m_ImgBufIdx = 0;
                            return true;
                        }
                        // The decoded image is copied into a new Bitmap so it no longer depends on
                        // m_ImgStream, which is reset below.
                        Bitmap bmp = new Bitmap(img);
                        img.Dispose();
                        if (m_nWidth == 0 || m_nHeight == 0) {
                            m_nWidth = bmp.Width;
                            m_nHeight = bmp.Height;
                            m_bRecvInited = true;
                        }
                        if (Frame_CB != null) {
                            Frame_CB(bmp);
                        }
                        // The bitmap is disposed right after the callback, so a frame callback
                        // that keeps the image must copy it.
                        bmp.Dispose();
                        m_ImgStream.SetLength(0);
                        m_ImgStream.Position = 0;
                        bResult = true;
                    }
                    m_ImgBufIdx = 0;
                    break;      //  一つのパートで終了 (続くデータは次の状態で読む)
                }
            }

            return bResult;
        }

        //  オーディオ受信処理
        private bool AudioReceive()
        {
            // Collects exactly m_nAudioLength bytes, with the same growth and resume rules as
            // FrameReceive.
            bool bResult = false;
            while (m_RecvQueue.Count > 0) {
                byte dat = m_RecvQueue.Dequeue();
                if (m_AudioBufIdx >= m_AudioBuf.Length) {
                    Array.Resize(ref m_AudioBuf, (int)Math.Min((long)m_nAudioLength, (long)m_AudioBuf.Length * 2));       //  バッファ拡張
                }
                m_AudioBuf[m_AudioBufIdx] = dat;
                m_AudioBufIdx++;
                if (m_AudioBufIdx >= m_nAudioLength) {
                    bool bOK = true;
                    if (m_bEnbaleAudioBcc) {
                        // A mismatch drops the block without a callback but still returns true so
                        // parsing moves on.
                        byte bcc = CUtil.CalcBcc(m_AudioBuf, m_nAudioLength);
                        if (bcc != m_byAudioBcc) {
                            bOK = false;
                            bResult = true;
                        }
                    }
                    if (bOK) {
                        if (Audio_CB != null) {
                            // The callback receives the shared buffer, which can be longer than
                            // the block and is overwritten by the next part; only the first len
                            // bytes are valid and must be copied to be kept.
                            Audio_CB(m_AudioBuf, m_AudioBufIdx);
                        }
                        bResult = true;
                    }
                    m_AudioBufIdx = 0;
                    break;
                }
            }

            return bResult;
        }

    }
}
