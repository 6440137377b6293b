/*
 * Runs the whole application end to end. Each test writes an ini file and starts one or more
 * FormMain windows on it through Start. It drives them by menu text and dialog callbacks, then
 * checks the picture box, written files, TCP ports and the messages shown. A fresh m_Dir per test
 * collects snapshots, recordings and the .wav files of the stub WaveOut, which the constructor
 * points at it. Dispose closes and then disposes every started form before deleting the ini and
 * m_Dir. Recordings are checked by running ffprobe, which must be on the path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace VCapStream.Tests
{
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// Shared by every test as the file FormMain starts on; Start overwrites it and Dispose
        /// removes it.
        /// </summary>
        private static readonly string IniPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VCapStream.ini");
        private readonly List<Form> m_Forms = new List<Form>();
        /// <summary>
        /// New for each test, since xUnit makes a fresh instance per test; the N format writes the
        /// Guid as 32 hex digits without dashes.
        /// </summary>
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "vcs-test-" + Guid.NewGuid().ToString("N"));

        public MainWindowTests()
        {
            Directory.CreateDirectory(m_Dir);
            // The variable is process-wide; the WaveOut stub reads it on each Play, so ring tones
            // land in this test's folder.
            Environment.SetEnvironmentVariable("VCAPSTREAM_WAVE_OUT_DIR", m_Dir);
        }

        public void Dispose()
        {
            Ui.Reset();
            m_Forms.ForEach(f => f.Close());
            m_Forms.ForEach(f => f.Dispose());
            File.Delete(IniPath);
            Directory.Delete(m_Dir, true);
        }

        //  Starts a main window on an ini file holding the given lines ("[SECTION]" or "key=value").
        private FormMain Start(params string[] ini)
        {
            // Each argument becomes one line, although Camera returns several lines in one string,
            // joined by \n.
            File.WriteAllLines(IniPath, ini);
            FormMain frm = new FormMain();
            m_Forms.Add(frm);
            frm.Show();
            Ui.Pump(() => false, 300);
            return frm;
        }

        private static Image Shown(Form frm)
        {
            return Ui.Find<PictureBox>(frm, "pic_Frame").Image;
        }

        private static string Camera(int w, int h, int fps, string cam = "Stand-in Camera 1")
        {
            return "[CONNECT]\nnConnectType=0\nsCamName=" + cam + "\nnFrameWidth=" + w + "\nnFrameHeight=" + h + "\nnFrameRate=" + fps;
        }

        private static void Connect(FormMain frm)
        {
            // FormConnect is applied unchanged, so the connection uses the CONNECT settings from
            // the ini; the assertion then waits for a first frame.
            Ui.OnDialog<FormConnect>(f => Ui.Click(f, "btn_Apply"));
            Ui.Menu(frm, "Connect...");
            Assert.True(Ui.Pump(() => Shown(frm) != null));
        }

        private static bool Accepts(int port)
        {
            try {
                // The TcpClient constructor connects at once, so success means something listens
                // on the port, and a refused connection throws SocketException.
                new TcpClient("127.0.0.1", port).Close();
                return true;
            } catch (SocketException) {
                return false;
            }
        }

        private static string Probe(string file, string entries)
        {
            // -count_frames decodes the stream so that nb_read_frames is filled in, and csv=p=0
            // prints just the values, such as 320,240,12.
            Process p = Process.Start(new ProcessStartInfo("ffprobe", "-v error -count_frames -show_entries " + entries + " -of csv=p=0 \"" + file + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
            // Output is read to the end before WaitForExit, so a full pipe cannot stall ffprobe
            // while the test waits for it.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return (p.ExitCode == 0) ? output.Trim() : null;
        }

        [Fact]
        public void Settings_AreReadFromTheIni_SavedAfterOptions_AndStartupOptionsAct()
        {
            int port = Ui.FreePort();
            FormMain frm = Start(Camera(320, 240, 15), "[OPTION]", "nListenPort=" + port, "bStartServerAtStartup=True",
                "bConnectAtStartup=True", "sDfltCamName=Stand-in Camera 2", "nDfltFrameWidth=640", "nDfltFrameHeight=480", "nDfltFrameRate=10");
            Assert.True(Ui.Pump(() => Shown(frm) != null));
            // The CONNECT section asks for 320x240, but the startup connect uses the default
            // camera, 640x480 from OPTION.
            Assert.Equal(new Size(640, 480), Shown(frm).Size);
            Assert.True(Ui.Pump(() => Accepts(port)));

            string shownPort = null;
            Ui.OnDialog<FormOption>(f => {
                shownPort = Ui.Find<TextBox>(f, "txt_Port").Text;
                Ui.Set(f, "txt_SnapshotFile", "renamed");
                Ui.Click(f, "btn_Apply");
            });
            Ui.Menu(frm, "Options...");
            Assert.Equal(port.ToString(), shownPort);
            // A new CIniFile reads the file again, which proves the options were written out; the
            // CONNECT width is still 320.
            Assert.Equal("renamed", new IniFile.CIniFile(IniPath)["OPTION", "sSnapFname", null]);
            Assert.Equal("320", new IniFile.CIniFile(IniPath)["CONNECT", "nFrameWidth", null]);
        }

        [Fact]
        public void Camera_ShowsFramesOfTheChosenSizeAtTheChosenRate_AndSnapshotWritesJpeg()
        {
            FormMain frm = Start(Camera(320, 240, 10, "Stand-in Camera 2"), "[OPTION]", "sSnapDir=" + m_Dir, "sSnapFname=shot");
            Connect(frm);
            Assert.Equal(new Size(320, 240), Shown(frm).Size);
            HashSet<Image> frames = new HashSet<Image>();
            Ui.Pump(() => { frames.Add(Shown(frm)); return false; }, 2000);
            // At 10 frames a second, 2000 ms gives about 20 new Image objects. The HashSet counts
            // distinct ones, and the range of 5 to 23 leaves room for a slow start and timing.
            Assert.InRange(frames.Count, 5, 23);

            Ui.Menu(frm, "Snapshot");
            // Single also checks that exactly one JPEG was written.
            string file = Directory.GetFiles(m_Dir, "*.jpg").Single();
            Assert.Matches(@"shot-\d{8}-\d{6}\.jpg$", file);
            using (Image img = Image.FromFile(file)) {
                Assert.Equal(new Size(320, 240), img.Size);
                Assert.Equal(ImageFormat.Jpeg, img.RawFormat);
            }
        }

        [Fact]
        public void Record_StopsAfterFrameCount_WithPictureAndSoundInOneMp4()
        {
            FormMain frm = Start(Camera(320, 240, 15), "bAudioInpEnable=True", "sAudioInpName=Stand-in Microphone 2", "nAudioSampeRate=16000",
                "[OPTION]", "sVideoDir=" + m_Dir, "sVideoFname=rec", "bMergeAudio=True", "lRecFrameCount=12");
            Connect(frm);
            Ui.Menu(frm, "Record");
            string file = null;
            // 12 frames at 15 a second take under a second; the 15000 ms limit leaves time for the
            // file to be finished.
            Assert.True(Ui.Pump(() => (file = Directory.GetFiles(m_Dir, "*.mp4").FirstOrDefault()) != null, 15000));
            Assert.Matches(@"rec-\d{8}-\d{6}\.mp4$", file);
            // Width, height and frames read must be 320,240,12; the frame count matches
            // lRecFrameCount.
            Assert.Equal("320,240,12", Probe(file, "stream=width,height,nb_read_frames -select_streams v"));
            Assert.Equal("16000,1", Probe(file, "stream=sample_rate,channels -select_streams a"));
        }

        [Fact]
        public void CameraMicrophoneAndRecordingErrors_ShowTheirMessages()
        {
            string[] msg = Ui.OnMessage();
            // sVideoDir lies under the ini file itself, where no folder can be made, so starting a
            // recording there must fail.
            FormMain frm = Start(Camera(320, 240, 15), "[OPTION]", "bConnectAtStartup=True", "sDfltCamName=No such camera", "sVideoDir=" + Path.Combine(IniPath, "sub"));
            Assert.True(Ui.Pump(() => msg[0] != null));
            Assert.Equal(Properties.Resources.IDS_CANNOT_CONNECT_CAMERA, msg[0]);

            Connect(frm);
            msg = Ui.OnMessage();
            Ui.Menu(frm, "Record");
            Assert.Equal(Properties.Resources.IDS_VIDEO_FILE_OPEN_ERROR, msg[0]);

            msg = Ui.OnMessage();
            // In this second window the camera still connects after the microphone fails.
            frm = Start("[OPTION]", "bConnectAtStartup=True", "sDfltCamName=Stand-in Camera 1", "nDfltFrameRate=15",
                "bDfltAudioInpEnable=True", "sDfltAudioInpName=No such microphone", "nDfltAudioSampleRate=8000");
            Assert.True(Ui.Pump(() => msg[0] != null));
            Assert.Equal(Properties.Resources.IDS_CANNOT_CONNECT_MICROPHONE, msg[0]);
            Assert.True(Ui.Pump(() => Shown(frm) != null));
        }

        [Fact]
        public void FrameOfAnotherSizeWhileRecording_ShowsWriteError()
        {
            FormMain frm = Start(Camera(320, 240, 15), "[OPTION]", "sVideoDir=" + m_Dir, "bMergeAudio=False");
            Connect(frm);
            Ui.Menu(frm, "Record");
            string[] msg = Ui.OnMessage();
            Ui.OnDialog<FormVideoOption>(f => {
                // Index 1 is 640 x 480, so the frames stop matching the 320x240 file being
                // recorded.
                Ui.Find<ComboBox>(f, "cmb_FrameSize").SelectedIndex = 1;
                Ui.Click(f, "btn_Apply");
            });
            Ui.Menu(frm, "Video settings...");
            Assert.True(Ui.Pump(() => msg[0] != null));
            Assert.Equal(Properties.Resources.IDS_WRITE_VIDEO_FRAME_ERROR, msg[0]);
            Assert.Equal(new Size(640, 480), Shown(frm).Size);
        }

        [Fact]
        public void ServerPortChange_ReopensTheServer_ViewOnlyClientsAreDroppedWhenNotAllowed_AndABusyPortIsReported()
        {
            int port1 = Ui.FreePort(), port2 = Ui.FreePort();
            // bDownOnlyConnect False means a view-only client is not to be kept.
            FormMain frm = Start(Camera(320, 240, 15), "[OPTION]", "nListenPort=" + port1, "bDownOnlyConnect=False");
            Ui.Menu(frm, "Server start");
            Assert.True(Ui.Pump(() => Accepts(port1)));
            Ui.OnDialog<FormOption>(f => {
                Ui.Set(f, "txt_Port", port2.ToString());
                Ui.Click(f, "btn_Apply");
            });
            Ui.Menu(frm, "Options...");
            Assert.True(Ui.Pump(() => Accepts(port2)));
            // The old port stops listening once the new one opens.
            Assert.False(Accepts(port1));

            TcpClient viewer = new TcpClient("127.0.0.1", port2);
            // 18 is the byte length of "GET / HTTP/1.1\r\n\r\n": 14 characters plus the four of
            // the blank line.
            viewer.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("GET / HTTP/1.1\r\n\r\n"), 0, 18);
            // Reads until the server ends the connection and Read returns 0; a reset throws
            // instead, which also completes the task.
            Task<int> drained = Task.Run(() => {
                byte[] buf = new byte[4096];
                int n, total = 0;
                while ((n = viewer.GetStream().Read(buf, 0, buf.Length)) > 0) total += n;
                return total;
            });
            Assert.True(Ui.Pump(() => drained.IsCompleted));
            viewer.Close();

            // Holding port1 with another listener makes the reopen there fail.
            TcpListener taken = new TcpListener(System.Net.IPAddress.Any, port1);
            taken.Start();
            Ui.OnDialog<FormOption>(f => {
                Ui.Set(f, "txt_Port", port1.ToString());
                Ui.Click(f, "btn_Apply");
            });
            string[] msg = Ui.OnMessage();
            Ui.Menu(frm, "Options...");
            Assert.True(Ui.Pump(() => msg[0] != null));
            Assert.StartsWith(Properties.Resources.IDS_CANNOT_CONNECT, msg[0]);
            // port2 stops listening too, even though the new port could not be opened.
            Assert.False(Accepts(port2));
            taken.Stop();
        }

        [Fact]
        public void Viewer_ShowsTheServersPicture_ThroughConnectAndServerList_AndLearnsWhenItEnds()
        {
            int port = Ui.FreePort();
            string[] msg = Ui.OnMessage();
            // The viewer's host list has one row, localhost on the server's port; no server runs
            // yet, so the first attempt fails.
            FormMain viewer = Start(Camera(640, 480, 15), "[OPTION]", "[HOSTS]", "HOST_000=localhost," + port + ",test");
            Ui.OnDialog<FormConnect>(f => {
                Ui.Find<CheckBox>(f, "chk_Server").CheckState = CheckState.Checked;
                Ui.Set(f, "txt_Host", "localhost");
                Ui.Set(f, "txt_Port", port.ToString());
                Ui.Click(f, "btn_Apply");
            });
            Ui.Menu(viewer, "Connect...");
            Assert.Equal(Properties.Resources.IDS_CANNOT_CONNECT_SERVER, msg[0]);

            FormMain server = Start(Camera(320, 240, 15), "[OPTION]", "nListenPort=" + port, "bStartServerAtStartup=True");
            Connect(server);
            Ui.OnDialog<FormHostList>(f => {
                Ui.Find<ListView>(f, "lst_Host").Items[0].Selected = true;
                Ui.Click(f, "btn_Apply");
            });
            Ui.Menu(viewer, "Server list...");
            Assert.True(Ui.Pump(() => Shown(viewer) != null));
            // 320x240 is the server's camera; the viewer never connected its own camera, whose
            // CONNECT section asks for 640x480.
            Assert.Equal(new Size(320, 240), Shown(viewer).Size);

            msg = Ui.OnMessage();
            Ui.Menu(server, "Server stop");
            Assert.True(Ui.Pump(() => msg[0] != null));
            Assert.Equal(Properties.Resources.IDS_DISCONNECT_FROM_SERVER, msg[0]);
        }

        [Fact]
        public void Call_RingsTheServer_NoRefusesIt_YesShowsEachOthersPicture()
        {
            int port = Ui.FreePort();
            FormMain server = Start(Camera(320, 240, 15), "[OPTION]", "nListenPort=" + port, "bShowCallResponse=True", "nRingTone=3");
            Connect(server);
            Ui.Menu(server, "Server start");
            FormMain caller = Start(Camera(640, 480, 15, "Stand-in Camera 2"), "[OPTION]");
            Connect(caller);

            // Two rounds: button2 refuses the call, which the caller sees as
            // IDS_DISCONNECT_FROM_SERVER, and button1 then accepts it.
            foreach (string answer in new[] { "button2", "button1" }) {
                string[] ring = Ui.OnMessage(answer);
                string[] msg = (answer == "button2") ? Ui.OnMessage() : null;
                Ui.OnDialog<FormConnectRemote>(f => {
                    Ui.Set(f, "txt_Host", "localhost");
                    Ui.Set(f, "txt_Port", port.ToString());
                    Ui.Click(f, "btn_Apply");
                });
                Ui.Menu(caller, "Call...");
                Assert.True(Ui.Pump(() => ring[0] != null));
                Assert.Equal(Properties.Resources.IDS_CALL_COMMING_MSG, ring[0]);
                if (msg != null) {
                    Assert.True(Ui.Pump(() => msg[0] != null));
                    Assert.Equal(Properties.Resources.IDS_DISCONNECT_FROM_SERVER, msg[0]);
                }
            }
            // After the accepted call each side shows the other's camera: the server shows the
            // caller's 640x480 and the caller shows the server's 320x240.
            Assert.True(Ui.Pump(() => Shown(server).Size == new Size(640, 480) && Shown(caller).Size == new Size(320, 240)));
            Ui.OnDialog<FormSelectSource>(f => {
                Ui.Find<RadioButton>(f, "radio_SourceLocal").Checked = true;
                Ui.Click(f, "btn_Apply");
            });
            Ui.Menu(caller, "Display source...");
            Assert.True(Ui.Pump(() => Shown(caller).Size == new Size(640, 480)));
            string[] rings = Directory.GetFiles(m_Dir, "waveout-*.wav");
            Assert.Equal(2, rings.Length);
            // Bytes 24 to 27 of a PCM WAV header hold the sample rate, so both ring tones were
            // played at 8000 Hz.
            Assert.All(rings, wav => Assert.Equal(8000, BitConverter.ToInt32(File.ReadAllBytes(wav), 24)));
        }

        [Fact]
        public void CallIsAnsweredAtOnceWhenNotAsked_AndTheOwnCameraComesBackWhenTheCallerLeaves()
        {
            int port = Ui.FreePort();
            FormMain server = Start(Camera(320, 240, 15), "[OPTION]", "nListenPort=" + port, "bStartServerAtStartup=True", "bShowCallResponse=False");
            Connect(server);
            VStream.VStreamClient caller = new VStream.VStreamClient();
            Assert.True(caller.Open("127.0.0.1", port, VStream.eClientMode.MODE_CALL, 160, 120, 10));
            using (Bitmap bmp = new Bitmap(160, 120)) {
                // AddFrame is repeated until it returns 0 and the server shows the caller's
                // 160x120 size.
                Assert.True(Ui.Pump(() => caller.AddFrame(bmp) == 0 && Shown(server).Size == new Size(160, 120)));
            }
            caller.Close();
            // Closing the call brings back the server's own 320x240 camera.
            Assert.True(Ui.Pump(() => Shown(server).Size == new Size(320, 240)));
        }

        [Fact]
        public void RingTones_EachSoundsDifferent_AndNonePlaysNothing()
        {
            List<byte[]> played = new List<byte[]>();
            foreach (eRingTone tone in new[] { eRingTone.RingToneNone, eRingTone.RingTonePeePee, eRingTone.RingTonePeePoo, eRingTone.RingTonePiPo, eRingTone.RingTonePiroPiro }) {
                using (FormRingMsg frm = new FormRingMsg("ring", "ring", MessageBoxButtons.OK, tone)) {
                    frm.Show();
                    Ui.Pump(() => false, 1200);
                    frm.Close();
                }
                string[] files = Directory.GetFiles(m_Dir, "waveout-*.wav");
                // Each tone except RingToneNone adds one file.
                Assert.Equal(played.Count + ((tone == eRingTone.RingToneNone) ? 0 : 1), files.Length);
                if (tone != eRingTone.RingToneNone) {
                    // Takes the newest file, skips its 44-byte header and keeps the first 8000
                    // bytes of samples.
                    byte[] data = File.ReadAllBytes(files.OrderBy(f => File.GetLastWriteTimeUtc(f)).Last()).Skip(44).Take(8000).ToArray();
                    Assert.Contains(data, b => b != 0);
                    // These samples must differ from those of every earlier tone.
                    Assert.DoesNotContain(played, p => p.SequenceEqual(data));
                    played.Add(data);
                }
            }
        }
    }
}
