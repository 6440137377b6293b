/*
 * Runs the main window, which shows either the local camera or a remote stream, records it and
 * takes snapshots, serves the local feed to other machines, and connects to remote servers.
 * Camera, microphone and network callbacks run on their own threads and only copy data; Post then
 * hands each frame or audio block to the UI thread, where ShowFrame and WriteSound check it
 * against m_eSource and record it. OpenClient, StartServer and AnswerCall set which source is
 * shown, and Disconnect, CloseClient, StopServer and EndCall switch it back to DEV_LOCAL. The two
 * settings structs are read from the ini file at construction and written back after each dialog
 * and when the form closes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Accord;
using Accord.Video;
using Accord.Video.DirectShow;
using Accord.Video.FFMPEG;
using NAudio.Wave;
using VStream;

namespace VCapStream
{
    /// <summary>
    /// Main window: shows the own camera or the remote picture, records and snapshots it, serves
    /// it and connects to other servers. Settings live in VCapStream.ini beside the program.
    /// </summary>
    public partial class FormMain : Form
    {
        /// <summary>
        /// Holds the settings file; the constructor creates it beside the executable.
        /// </summary>
        public IniFile.CIniFile m_IniFile;
        private stSettings m_Settings;
        /// <summary>
        /// Holds the last remote host and port and the stream parameters that SetRemote received;
        /// bConnected follows the client connection only.
        /// </summary>
        private stRemoteDev m_Remote;
        /// <summary>
        /// Selects which source's frames and audio reach the screen and the recorder; the frame and
        /// audio handlers drop data from any other source.
        /// </summary>
        private eDevice m_eSource = eDevice.DEV_LOCAL;

        private VideoCaptureDevice m_VideoDev;
        /// <summary>
        /// Caps how many camera frames per second OnNewFrame passes on; 0 means no cap.
        /// </summary>
        private int m_nFrameRate;
        private Stopwatch m_FrameWatch = new Stopwatch();
        private long m_lFrameNo;
        private WaveIn m_WaveIn;
        private WaveOut m_WaveOut;
        private BufferedWaveProvider m_WaveBuf;

        private VStreamServer m_Server;
        /// <summary>
        /// Becomes true once any client event reaches the server, so later server errors no longer
        /// count as listen failures.
        /// </summary>
        private bool m_bServerUsed;
        private VStreamClient m_Client;
        /// <summary>
        /// Id of the answered call on the server side; 0 means no call.
        /// </summary>
        private int m_nCallId;

        private VideoFileWriter m_Writer;
        private long m_lRecFrames;
        /// <summary>
        /// Audio sample rate the recording was opened with; 0 means the file has no audio track.
        /// </summary>
        private int m_nRecAudioRate;

        public FormMain()
        {
            // The defaults are taken from fresh dialogs before the ini file is read, so keys
            // missing from the ini keep these values.
            using (FormConnect frm = new FormConnect()) {
                frm.GetData(ref m_Settings.ConnectOpt);
            }
            using (FormOption frm = new FormOption()) {
                m_Settings.Opt = frm.m_Options;
            }
            m_Remote.sHostName = "";
            m_Remote.nPortNo = CGlobal.DFLT_SERVER_PORT;
            m_IniFile = new IniFile.CIniFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VCapStream.ini"));
            // ReadSection fills a boxed copy and returns it, so the result has to be cast and
            // assigned back for the values to stick.
            m_Settings.ConnectOpt = (stConnectOpt)ReadSection("CONNECT", m_Settings.ConnectOpt);
            m_Settings.Opt = (stOptions)ReadSection("OPTION", m_Settings.Opt);
            // InitializeComponent runs after the settings are loaded.
            InitializeComponent();
        }

        //---------------------------------------
        //  設定 (ini ファイル: 構造体のフィールド名がキー)
        //---------------------------------------
        private object ReadSection(string section, object st)
        {
            // Each public field name is an ini key. For example, a key holding "8000" is converted
            // to 8000 for an int field.
            foreach (FieldInfo fi in st.GetType().GetFields()) {
                string val = m_IniFile[section, fi.Name, null];
                try {
                    // A null value means the key was not found, and the field keeps its default.
                    if (val != null) {
                        // Invariant culture keeps numbers readable whatever the system locale. A
                        // value that fails to convert is skipped and the field keeps its default.
                        fi.SetValue(st, Convert.ChangeType(val, fi.FieldType, CultureInfo.InvariantCulture));
                    }
                } catch (FormatException) {
                } catch (OverflowException) {
                }
            }
            // Returns the same boxed object with the fields changed in place.
            return st;
        }

        private void WriteSection(string section, object st)
        {
            foreach (FieldInfo fi in st.GetType().GetFields()) {
                // Convert.ToString writes booleans as True and False, which Convert.ChangeType
                // reads back, so the file survives a round trip.
                m_IniFile[section, fi.Name, ""] = Convert.ToString(fi.GetValue(st), CultureInfo.InvariantCulture);
            }
        }

        private void SaveSettings()
        {
            WriteSection("CONNECT", m_Settings.ConnectOpt);
            WriteSection("OPTION", m_Settings.Opt);
        }

        //  他スレッドからの処理を UI スレッドへ
        private void Post(Action action)
        {
            // BeginInvoke queues the action without waiting. Actions are dropped before the window
            // handle exists or after disposal.
            try {
                if (IsHandleCreated && !IsDisposed) {
                    // The handle can be destroyed between the check and the call; the resulting
                    // InvalidOperationException is swallowed and the action is lost.
                    BeginInvoke(action);
                }
            } catch (InvalidOperationException) {
            }
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            stOptions opt = m_Settings.Opt;
            // Startup connection takes the camera, size, rate and microphone from the default
            // option fields rather than from the last connection settings.
            if (opt.bConnectAtStartup) {
                stConnectOpt co = m_Settings.ConnectOpt;
                co.nConnectType = CGlobal.CONNECT_TYPE_CAMERA;
                co.sCamName = opt.sDfltCamName;
                co.nFrameWidth = opt.nDfltFrameWidth;
                co.nFrameHeight = opt.nDfltFrameHeight;
                co.nFrameRate = opt.nDfltFrameRate;
                co.bAudioInpEnable = opt.bDfltAudioInpEnable;
                co.sAudioInpName = opt.sDfltAudioInpName;
                co.nAudioSampeRate = opt.nDfltAudioSampleRate;
                ConnectCamera(co);
            }
            if (opt.bStartServerAtStartup) {
                StartServer();
            }
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Recording is closed first so the file is finished before its sources stop.
            // StopServer also ends any call, and the settings are saved last.
            StopRecord();
            Disconnect();
            StopServer();
            StopPlayback();
            SaveSettings();
        }

        //---------------------------------------
        //  メニュー
        //---------------------------------------
        private void menu_Connect_Click(object sender, EventArgs e)
        {
            using (FormConnect frm = new FormConnect()) {
                frm.SetData(m_Settings.ConnectOpt);
                if (frm.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                frm.GetData(ref m_Settings.ConnectOpt);
            }
            // Settings are saved as soon as the dialog is confirmed, before connecting, so they
            // are kept even if the connection fails.
            SaveSettings();
            // Any camera, microphone or client already open is closed before opening the new one.
            Disconnect();
            if (m_Settings.ConnectOpt.nConnectType == CGlobal.CONNECT_TYPE_CAMERA) {
                ConnectCamera(m_Settings.ConnectOpt);
            } else {
                OpenClient(m_Settings.ConnectOpt.sServerName, m_Settings.ConnectOpt.nServerPort, eClientMode.MODE_GET);
            }
        }

        private void menu_Disconnect_Click(object sender, EventArgs e)
        {
            Disconnect();
        }

        private void menu_Call_Click(object sender, EventArgs e)
        {
            using (FormConnectRemote frm = new FormConnectRemote()) {
                frm.SetData(m_Remote);
                if (frm.ShowDialog(this) == DialogResult.OK) {
                    frm.GetData(ref m_Remote);
                    OpenClient(m_Remote.sHostName, m_Remote.nPortNo, eClientMode.MODE_CALL);
                }
            }
        }

        private void menu_HostList_Click(object sender, EventArgs e)
        {
            using (FormHostList frm = new FormHostList(this, HOST_LIST_MODE.HOST_LIST_MODE_SELECT)) {
                frm.SetData(m_Remote);
                if (frm.ShowDialog(this) == DialogResult.OK) {
                    frm.GetData(ref m_Remote);
                    OpenClient(m_Remote.sHostName, m_Remote.nPortNo, eClientMode.MODE_GET);
                }
            }
        }

        private void menu_HostEdit_Click(object sender, EventArgs e)
        {
            using (FormHostList frm = new FormHostList(this, HOST_LIST_MODE.HOST_LIST_MODE_EDIT)) {
                frm.ShowDialog(this);
            }
        }

        private void menu_VideoOption_Click(object sender, EventArgs e)
        {
            // Only available while a local camera is open.
            if (m_VideoDev == null) {
                return;
            }
            stVideoOpt vo = default(stVideoOpt);
            vo.nFrameWidth = m_VideoDev.VideoResolution.FrameSize.Width;
            vo.nFrameHeight = m_VideoDev.VideoResolution.FrameSize.Height;
            vo.nFrameRate = m_nFrameRate;
            using (FormVideoOption frm = new FormVideoOption(ref m_VideoDev)) {
                frm.SetData(vo);
                if (frm.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                frm.GetData(ref vo);
            }
            // The camera must be fully stopped before VideoResolution is changed. StartCamera then
            // restarts it and resets the frame-rate counters.
            m_VideoDev.SignalToStop();
            m_VideoDev.WaitForStop();
            // nVideoCapaIdx is an index into the camera's capability list, as chosen in the
            // dialog.
            m_VideoDev.VideoResolution = m_VideoDev.VideoCapabilities[vo.nVideoCapaIdx];
            m_Settings.ConnectOpt.nFrameWidth = vo.nFrameWidth;
            m_Settings.ConnectOpt.nFrameHeight = vo.nFrameHeight;
            m_Settings.ConnectOpt.nFrameRate = vo.nFrameRate;
            m_nFrameRate = vo.nFrameRate;
            StartCamera();
            SaveSettings();
        }

        private void menu_Source_Click(object sender, EventArgs e)
        {
            using (FormSelectSource frm = new FormSelectSource()) {
                frm.SetData(m_eSource);
                if (frm.ShowDialog(this) == DialogResult.OK) {
                    m_eSource = frm.GetData();
                }
            }
        }

        private void menu_Snapshot_Click(object sender, EventArgs e)
        {
            // Saves the picture currently on screen, which may come from either source.
            Image img = pic_Frame.Image;
            if (img == null) {
                return;
            }
            try {
                // Errors from creating the folder or writing the JPEG are shown to the user.
                img.Save(MakeFileName(m_Settings.Opt.sSnapDir, m_Settings.Opt.sSnapFname, CGlobal.SNAPSHOT_FILE_EXT), ImageFormat.Jpeg);
            } catch (Exception ex) {
                CMessageBox.Show(this, ex.Message);
            }
        }

        private void menu_Record_Click(object sender, EventArgs e)
        {
            // Recording is already running.
            if (m_Writer != null) {
                return;
            }
            stOptions opt = m_Settings.Opt;
            Image img = pic_Frame.Image;
            bool bLocal = (m_eSource == eDevice.DEV_LOCAL);
            // The file's frame rate follows the source being shown: the local throttle rate or the
            // rate the remote side reported.
            int rate = bLocal ? m_nFrameRate : m_Remote.nFrameRate;
            int audio = 0;
            if (opt.bMergeAudio) {
                audio = bLocal ? MicSampleRate() : m_Remote.nAudioSampleRate;
            }
            VideoFileWriter writer = new VideoFileWriter();
            try {
                string path = MakeFileName(opt.sVideoDir, opt.sVideoFname, CGlobal.VIDEO_FILE_EXT);
                if (audio > 0) {
                    // The audio overload is used only when merging is enabled and the source has
                    // audio; with a rate of 0, the video-only overload is used.
                    writer.Open(path, img.Width, img.Height, new Rational(rate), VideoCodec.MPEG4, 0, AudioCodec.AAC, 0, audio, CGlobal.DFLT_AUDIO_CHANNEL);
                } else {
                    writer.Open(path, img.Width, img.Height, new Rational(rate));
                }
            } catch (Exception) {
                CMessageBox.Show(this, Properties.Resources.IDS_VIDEO_FILE_OPEN_ERROR);
                return;
            }
            // The writer is stored only after a successful open, so ShowFrame never sees a
            // half-opened file.
            m_Writer = writer;
            m_lRecFrames = 0;
            m_nRecAudioRate = audio;
        }

        private void menu_RecordStop_Click(object sender, EventArgs e)
        {
            StopRecord();
        }

        private void menu_ServerStart_Click(object sender, EventArgs e)
        {
            StartServer();
        }

        private void menu_ServerStop_Click(object sender, EventArgs e)
        {
            StopServer();
        }

        private void menu_Option_Click(object sender, EventArgs e)
        {
            int port = m_Settings.Opt.nListenPort;
            using (FormOption frm = new FormOption()) {
                frm.SetData(m_Settings.Opt);
                if (frm.ShowDialog(this) != DialogResult.OK) {
                    return;
                }
                frm.GetData(ref m_Settings.Opt);
            }
            SaveSettings();
            // The server is restarted only when it is running and the listen port has changed;
            // StartServer closes the old instance itself.
            if ((m_Server != null) && (port != m_Settings.Opt.nListenPort)) {
                StartServer();
            }
        }

        private void menu_About_Click(object sender, EventArgs e)
        {
            using (FormVersion frm = new FormVersion()) {
                frm.ShowDialog(this);
            }
        }

        //  <dir>/<name>-yyyyMMdd-HHmmss.<ext> (フォルダが無ければ作る)
        private static string MakeFileName(string dir, string name, string ext)
        {
            // Backslashes in stored folders become the platform separator. For example, name
            // "snap" and ext "jpg" give snap-<yyyyMMdd-HHmmss>.jpg in dir; two calls within the
            // same second produce the same name.
            dir = dir.Replace('\\', Path.DirectorySeparatorChar);
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "." + ext);
        }

        //---------------------------------------
        //  カメラとマイク
        //---------------------------------------
        private void ConnectCamera(stConnectOpt opt)
        {
            using (FormConnect frm = new FormConnect()) {
                // A null result means no camera with that name was found.
                m_VideoDev = frm.GetCaptureDevice(opt.sCamName);
            }
            if (m_VideoDev == null) {
                CMessageBox.Show(this, Properties.Resources.IDS_CANNOT_CONNECT_CAMERA);
                return;
            }
            // Starts with the first capability. The loop then overrides it with a matching width
            // and height, and the last match wins.
            m_VideoDev.VideoResolution = m_VideoDev.VideoCapabilities[0];
            foreach (VideoCapabilities vc in m_VideoDev.VideoCapabilities) {
                if ((vc.FrameSize.Width == opt.nFrameWidth) && (vc.FrameSize.Height == opt.nFrameHeight)) {
                    m_VideoDev.VideoResolution = vc;
                }
            }
            m_VideoDev.NewFrame += OnNewFrame;
            // The frame rate is not set on the device; it only drives the throttle in OnNewFrame.
            m_nFrameRate = opt.nFrameRate;
            StartCamera();
            m_eSource = eDevice.DEV_LOCAL;

            if (opt.bAudioInpEnable) {
                try {
                    m_WaveIn = new WaveIn();
                    // -1 selects NAudio's default input when no device matches the saved name.
                    // Otherwise the last device whose name matches wins.
                    m_WaveIn.DeviceNumber = -1;
                    for (int i = 0; i < WaveIn.DeviceCount; i++) {
                        if (WaveIn.GetCapabilities(i).ProductName == opt.sAudioInpName) {
                            m_WaveIn.DeviceNumber = i;
                        }
                    }
                    m_WaveIn.WaveFormat = new WaveFormat(opt.nAudioSampeRate, CGlobal.DFLT_AUDIO_FORMAT, CGlobal.DFLT_AUDIO_CHANNEL);
                    m_WaveIn.DataAvailable += OnWaveInData;
                    m_WaveIn.StartRecording();
                } catch (Exception) {
                    // A microphone failure does not stop the camera, which keeps running without
                    // audio.
                    StopMicrophone();
                    CMessageBox.Show(this, Properties.Resources.IDS_CANNOT_CONNECT_MICROPHONE);
                }
            }
        }

        private void StartCamera()
        {
            m_lFrameNo = 0;
            // The throttle counts frames from this restart, so the frame number and clock must be
            // reset together.
            m_FrameWatch.Restart();
            m_VideoDev.Start();
        }

        //  自分の映像の大きさ: カメラが動いていなければ接続設定の大きさ
        private Size OwnFrameSize()
        {
            // Lets the server and client announce a frame size even when no camera is open.
            return (m_VideoDev != null) ? m_VideoDev.VideoResolution.FrameSize : new Size(m_Settings.ConnectOpt.nFrameWidth, m_Settings.ConnectOpt.nFrameHeight);
        }

        private int MicSampleRate()
        {
            // 0 tells callers that there is no audio.
            return (m_WaveIn != null) ? m_WaveIn.WaveFormat.SampleRate : 0;
        }

        private void StopMicrophone()
        {
            if (m_WaveIn != null) {
                m_WaveIn.DataAvailable -= OnWaveInData;
                m_WaveIn.Dispose();
                m_WaveIn = null;
            }
        }

        private void Disconnect()
        {
            if (m_VideoDev != null) {
                // Unsubscribing first stops further frames. WaitForStop blocks until the capture
                // thread has ended, before the device is dropped.
                m_VideoDev.NewFrame -= OnNewFrame;
                m_VideoDev.SignalToStop();
                m_VideoDev.WaitForStop();
                m_VideoDev = null;
            }
            StopMicrophone();
            CloseClient();
            m_eSource = eDevice.DEV_LOCAL;
        }

        //  カメラのフレーム (カメラのスレッド): 毎秒 m_nFrameRate 枚まで (0 なら制限なし)
        private void OnNewFrame(object sender, NewFrameEventArgs e)
        {
            // Frame n is accepted only once elapsed ms × rate ≥ n × 1000. With rate 10 after 250
            // ms: 2500 < 3000 rejects the fourth frame, while 2500 ≥ 2000 accepted the third.
            if ((m_nFrameRate > 0) && (m_FrameWatch.ElapsedMilliseconds * m_nFrameRate < m_lFrameNo * 1000)) {
                return;
            }
            m_lFrameNo++;
            // The clone outlives the event so it can be queued to the UI thread. The same bitmap
            // goes to the server, the client and the display.
            Bitmap bmp = (Bitmap)e.Frame.Clone();
            // Each field is read once into a local so a concurrent Stop or Close cannot null it
            // between the check and the call.
            VStreamServer server = m_Server;
            if (server != null) {
                server.AddFrame(bmp);
            }
            VStreamClient client = m_Client;
            if (client != null) {
                client.AddFrame(bmp);
            }
            Post(() => ShowFrame(bmp, eDevice.DEV_LOCAL));
        }

        //  マイクの音声 (録音のスレッド)
        private void OnWaveInData(object sender, WaveInEventArgs e)
        {
            // Only the recorded bytes are copied, so the server, the client and the queued writer
            // all get a stable block.
            byte[] data = new byte[e.BytesRecorded];
            Buffer.BlockCopy(e.Buffer, 0, data, 0, e.BytesRecorded);
            VStreamServer server = m_Server;
            if (server != null) {
                server.AddSound(data, data.Length);
            }
            VStreamClient client = m_Client;
            if (client != null) {
                client.AddSound(data, data.Length);
            }
            Post(() => WriteSound(data, eDevice.DEV_LOCAL));
        }

        //  表示中のソースなら表示して録画する
        private void ShowFrame(Bitmap bmp, eDevice src)
        {
            // Frames from a source that is not selected are disposed here, because nothing else
            // will use them.
            if (src != m_eSource) {
                bmp.Dispose();
                return;
            }
            if (m_Writer != null) {
                try {
                    m_Writer.WriteVideoFrame(bmp);
                    m_lRecFrames++;
                    // A limit of 0 records without end. With a limit of 300, recording stops right
                    // after the 300th frame is written.
                    if ((m_Settings.Opt.lRecFrameCount > 0) && (m_lRecFrames >= m_Settings.Opt.lRecFrameCount)) {
                        StopRecord();
                    }
                } catch (Exception) {
                    StopRecord();
                    CMessageBox.Show(this, Properties.Resources.IDS_WRITE_VIDEO_FRAME_ERROR);
                }
            }
            // The old image is disposed only after the new one replaces it, so the PictureBox
            // never holds a disposed bitmap.
            Image old = pic_Frame.Image;
            pic_Frame.Image = bmp;
            if (old != null) {
                old.Dispose();
            }
        }

        private void WriteSound(byte[] data, eDevice src)
        {
            // Audio is written only when recording with an audio track and the data comes from the
            // source being shown.
            if ((m_Writer != null) && (m_nRecAudioRate > 0) && (src == m_eSource)) {
                try {
                    m_Writer.WriteAudioFrame(data);
                } catch (Exception) {
                    StopRecord();
                    CMessageBox.Show(this, Properties.Resources.IDS_WRITE_VIDEO_FRAME_ERROR);
                }
            }
        }

        private void StopRecord()
        {
            // Can be called any number of times; it does nothing when no file is open.
            if (m_Writer != null) {
                m_Writer.Close();
                m_Writer = null;
            }
        }

        //---------------------------------------
        //  受信した映像と音声
        //---------------------------------------
        private void SetRemote(int width, int height, int fps, int audio_sample_rate)
        {
            // Stores what the remote side announced, so Record can use its frame rate and sample
            // rate.
            m_Remote.nFrameWidth = width;
            m_Remote.nFrameHeight = height;
            m_Remote.nFrameRate = fps;
            m_Remote.bAudioInpEnable = (audio_sample_rate > 0);
            m_Remote.nAudioSampleRate = audio_sample_rate;
            // Any previous playback is torn down first; a rate of 0 or below leaves audio off.
            StopPlayback();
            if (audio_sample_rate <= 0) {
                return;
            }
            try {
                m_WaveBuf = new BufferedWaveProvider(new WaveFormat(audio_sample_rate, CGlobal.DFLT_AUDIO_FORMAT, CGlobal.DFLT_AUDIO_CHANNEL));
                // Extra data is dropped when playback falls behind, instead of throwing.
                m_WaveBuf.DiscardOnBufferOverflow = true;
                m_WaveOut = new WaveOut();
                // The output device is chosen by product name, and the last match wins; with no
                // match, WaveOut keeps its default device number.
                for (int i = 0; i < WaveOut.DeviceCount; i++) {
                    if (WaveOut.GetCapabilities(i).ProductName == m_Settings.Opt.sAudioOutDev) {
                        m_WaveOut.DeviceNumber = i;
                    }
                }
                m_WaveOut.Init(m_WaveBuf);
                m_WaveOut.Play();
            } catch (Exception ex) {
                // Playback failures are only logged; the video stream goes on.
                StopPlayback();
                OnStreamError(ex.Message);
            }
        }

        private void StopPlayback()
        {
            if (m_WaveOut != null) {
                m_WaveOut.Dispose();
                m_WaveOut = null;
            }
            // A null buffer makes OnRemoteAudio drop incoming audio.
            m_WaveBuf = null;
        }

        //  サーバまたは通話相手からのフレーム (受信スレッド; bmp は戻ると破棄される)
        private void OnRemoteFrame(Bitmap bmp)
        {
            Bitmap copy = (Bitmap)bmp.Clone();
            // The source tag is decided on the UI thread when the action runs: DEV_SERVER while a
            // client or call is active, otherwise DEV_NONE, which is shown only if DEV_NONE is the
            // selected source.
            Post(() => ShowFrame(copy, ((m_Client != null) || (m_nCallId != 0)) ? eDevice.DEV_SERVER : eDevice.DEV_NONE));
        }

        private void OnRemoteAudio(byte[] data, int len)
        {
            // The copy is taken on the receive thread, before the caller can reuse data.
            byte[] copy = new byte[len];
            Buffer.BlockCopy(data, 0, copy, 0, len);
            Post(() => {
                // Remote audio is played and recorded only while a client or call is active and
                // playback is set up.
                if ((m_WaveBuf != null) && ((m_Client != null) || (m_nCallId != 0))) {
                    m_WaveBuf.AddSamples(copy, 0, len);
                    WriteSound(copy, eDevice.DEV_SERVER);
                }
            });
        }

        private void OnStreamError(string msg)
        {
            // Stream errors go only to standard error; no dialog is shown.
            Console.Error.WriteLine("VCapStream: " + msg);
        }

        //---------------------------------------
        //  クライアント (サーバを見る/呼び出す)
        //---------------------------------------
        private void OpenClient(string host, int port, eClientMode mode)
        {
            // Only one client is kept at a time, so any previous one is closed first.
            CloseClient();
            Size size = OwnFrameSize();
            VStreamClient client = new VStreamClient();
            // The connect callback delivers the remote size, rate and audio rate, and SetRemote
            // applies them on the UI thread.
            client.SetConnectCallback((w, h, fps, rate) => Post(() => SetRemote(w, h, fps, rate)));
            client.SetFrameCallback(OnRemoteFrame);
            client.SetAudioCallback(OnRemoteAudio);
            client.SetErrorCallback(OnStreamError);
            client.SetDisconnectCallback(() => Post(() => {
                // Ignores disconnects from a client that has already been replaced or closed, so a
                // stale callback cannot close the current connection.
                if (client == m_Client) {
                    CloseClient();
                    CMessageBox.Show(this, Properties.Resources.IDS_DISCONNECT_FROM_SERVER);
                }
            }));
            // The host and port are remembered even if Open fails, so the dialogs offer them
            // again.
            m_Remote.sHostName = host;
            m_Remote.nPortNo = port;
            // Sends the local frame size, frame rate and microphone rate, which are 0 when no
            // microphone is open.
            if (!client.Open(host, port, mode, size.Width, size.Height, m_nFrameRate, MicSampleRate())) {
                CMessageBox.Show(this, Properties.Resources.IDS_CANNOT_CONNECT_SERVER);
                return;
            }
            m_Client = client;
            m_Remote.bConnected = true;
            m_eSource = eDevice.DEV_SERVER;
        }

        private void CloseClient()
        {
            if (m_Client != null) {
                m_Client.Close();
                m_Client = null;
                m_Remote.bConnected = false;
                m_eSource = eDevice.DEV_LOCAL;
                // A server-side call may be using the playback buffer, so playback is left running
                // while a call is active.
                if (m_nCallId == 0) {
                    StopPlayback();
                }
            }
        }

        //---------------------------------------
        //  サーバ
        //---------------------------------------
        private void StartServer()
        {
            // Only one server runs at a time.
            StopServer();
            Size size = OwnFrameSize();
            VStreamServer server = new VStreamServer();
            server.SetConnectCallback(id => Post(() => {
                m_bServerUsed = true;
                // Unless bDownOnlyConnect is set, a viewer connection is closed as soon as it
                // arrives. The server == m_Server check skips servers that have already been
                // replaced.
                if (!m_Settings.Opt.bDownOnlyConnect && (server == m_Server)) {
                    server.CloseClient(id);
                }
            }));
            server.SetRingCallback((id, w, h, fps, rate) => Post(() => {
                m_bServerUsed = true;
                AnswerCall(server, id, w, h, fps, rate);
            }));
            server.SetDisconnectCallback(id => Post(() => {
                m_bServerUsed = true;
                if ((server == m_Server) && (id == m_nCallId)) {
                    EndCall();
                }
            }));
            server.SetFrameCallback(OnRemoteFrame);
            server.SetAudioCallback(OnRemoteAudio);
            server.SetErrorCallback(msg => Post(() => {
                OnStreamError(msg);
                //  クライアントが来る前のエラーは待ち受けの失敗 (ポート使用中など)
                if ((server == m_Server) && !m_bServerUsed) {
                    StopServer();
                    CMessageBox.Show(this, Properties.Resources.IDS_CANNOT_CONNECT + "\r\n" + msg);
                }
            }));
            // Reset before Open so errors during this start count as listen failures.
            m_bServerUsed = false;
            // Uses the camera's throttle rate when a camera is open, otherwise the saved
            // connection rate.
            if (!server.Open(m_Settings.Opt.nListenPort, size.Width, size.Height, (m_VideoDev != null) ? m_nFrameRate : m_Settings.ConnectOpt.nFrameRate, MicSampleRate())) {
                CMessageBox.Show(this, Properties.Resources.IDS_CANNOT_CONNECT);
                return;
            }
            m_Server = server;
        }

        private void StopServer()
        {
            if (m_Server != null) {
                m_Server.Close();
                m_Server = null;
            }
            // An answered call belongs to the server, so stopping the server ends it.
            if (m_nCallId != 0) {
                EndCall();
            }
        }

        //  通話の終了: 自分のカメラの表示へ戻る
        private void EndCall()
        {
            // Clearing the id also stops OnRemoteFrame and OnRemoteAudio from tagging data as
            // DEV_SERVER when no client is open.
            m_nCallId = 0;
            m_eSource = eDevice.DEV_LOCAL;
            StopPlayback();
        }

        //  着信: 応答するかを聞いてから通話相手の映像を表示する
        private void AnswerCall(VStreamServer server, int id, int width, int height, int fps, int audio_sample_rate)
        {
            // When prompting is off, every incoming call is answered automatically. The int
            // setting is cast to the ring tone enum for the dialog.
            if (m_Settings.Opt.bShowCallResponse) {
                using (FormRingMsg frm = new FormRingMsg(this, Properties.Resources.IDS_CALL_COMMING_MSG, Properties.Resources.IDS_CALL_COMMING_TITLE, MessageBoxButtons.YesNo, (eRingTone)m_Settings.Opt.nRingTone)) {
                    if (frm.ShowDialog(this) != DialogResult.Yes) {
                        server.CloseClient(id);
                        return;
                    }
                }
            }
            // The server may have been stopped or replaced while the modal dialog was open, so the
            // answer applies only to the current one.
            if (server != m_Server) {
                return;
            }
            // The call id is set before SetRemote so the remote audio that follows passes the call
            // check.
            m_nCallId = id;
            m_eSource = eDevice.DEV_SERVER;
            SetRemote(width, height, fps, audio_sample_rate);
        }
    }
}
