/*
 * Lets the user edit an options record held in m_Options. The constructor fills defaults, SetData
 * can replace them, FormOption_Load copies the record into the controls, and btn_Apply_Click reads
 * the controls back into the record before closing with OK, after which GetData hands it back.
 * Because the controls are filled only on Load, SetData must be called before the form is shown
 * for its values to appear. The default-camera fields are edited through a FormConnect dialog and
 * shown in read-only labels, and Apply rebuilds those fields by parsing the label texts, so the
 * formats written in Load and btn_DfltCamRef_Click must match what Apply parses.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using NAudio.Wave;
using VCapStream.Properties;

namespace VCapStream
{
    public partial class FormOption : Form
    {
        /// <summary>
        /// Working record of all settings, read by Load and the dialog buttons and written by the
        /// constructor, SetData, Apply and the default-camera dialog. Changes made through the
        /// default-camera dialog are written here at once, before Apply or Cancel is pressed.
        /// </summary>
        public stOptions m_Options;

        /// <summary>
        /// Defaults used when SetData is never called; zero sizes and rates and empty names are
        /// also the values Apply falls back to when a label cannot be parsed.
        /// </summary>
        public FormOption()
        {
            InitializeComponent();
            m_Options.sVideoDir = ".";
            m_Options.sVideoFname = "capture";
            m_Options.bMergeAudio = true;
            m_Options.lRecFrameCount = 0;
            m_Options.sSnapDir = ".";
            m_Options.sSnapFname = "snap";
            m_Options.nListenPort = 8080;
            m_Options.bStartServerAtStartup = false;
            m_Options.bShowCallResponse = true;
            m_Options.bDownOnlyConnect = true;
            m_Options.nRingTone = 1;
            m_Options.sAudioOutDev = "";
            m_Options.sDfltCamName = "";
            m_Options.nDfltFrameWidth = 0;
            m_Options.nDfltFrameHeight = 0;
            m_Options.nDfltFrameRate = 0;
            m_Options.bDfltAudioInpEnable = false;
            m_Options.sDfltAudioInpName = "";
            m_Options.nDfltAudioSampleRate = 0;
            m_Options.bConnectAtStartup = false;
        }

        public void SetData(stOptions opt)
        {
            m_Options = opt;
        }

        public void GetData(ref stOptions opt)
        {
            opt = m_Options;
        }

        /// <summary>
        /// Fills combo with the product name of each NAudio output device in device-index order, so
        /// a combo index equals the device number. The last device whose name equals name exactly
        /// is selected; if none matches, as with the default empty name, the first entry is
        /// selected, and with no devices nothing is. Example: devices "A" and "B" with name "B"
        /// select index 1.
        /// </summary>
        private void SetAudioOutputList(ref ComboBox combo, string name = "")
        {
            combo.Items.Clear();
            int i;
            int def = 0;

            for (i = 0; i < WaveOut.DeviceCount; ++i)
            {
                var x = WaveOut.GetCapabilities(i);
                combo.Items.Add(x.ProductName);
                if (x.ProductName == name)
                {
                    def = i;
                }
            }
            if (0 < combo.Items.Count)
            {
                combo.SelectedIndex = def;
            }
        }

        private void FormOption_Load(object sender, EventArgs e)
        {
            txt_VideoDir.Text = m_Options.sVideoDir;
            txt_VideoFile.Text = m_Options.sVideoFname;
            chk_MergeAudioToVideo.Checked = m_Options.bMergeAudio;
            txt_FrameCount.Text = m_Options.lRecFrameCount.ToString();
            txt_SnapshotDir.Text = m_Options.sSnapDir;
            txt_SnapshotFile.Text = m_Options.sSnapFname;
            // Fixed suffix text shown beside the base file names; Apply never reads it back.
            lbl_VideoFileExt.Text = "-yyyyMMdd-HHmmss.mp4";
            lbl_SnapshotFileExt.Text = "-yyyyMMdd-HHmmss.jpg";

            txt_Port.Text = m_Options.nListenPort.ToString();
            chk_StartServerAtStartup.Checked = m_Options.bStartServerAtStartup;
            chk_CallResposeShow.Checked = m_Options.bShowCallResponse;
            chk_DownOnlyEnable.Checked = m_Options.bDownOnlyConnect;
            // The ring-tone combo holds five resource items, so only 0 to 4 is a valid index; any
            // other stored value falls back to the first entry instead of throwing on
            // SelectedIndex.
            if ((0 <= m_Options.nRingTone) && (m_Options.nRingTone < 5))
            {
                combo_RingTone.SelectedIndex = m_Options.nRingTone;
            }
            else
            {
                combo_RingTone.SelectedIndex = 0;
            }

            SetAudioOutputList(ref cmb_AudioDev, m_Options.sAudioOutDev);

            lbl_CameraDevice.Text = m_Options.sDfltCamName;
            // Written as width, "x", height, so 1280 and 720 give "1280x720"; btn_Apply_Click
            // splits on 'x' to recover the numbers, so this format must be kept.
            lbl_FrameSize.Text = m_Options.nDfltFrameWidth.ToString() + "x" + m_Options.nDfltFrameHeight.ToString();
            lbl_FrameRate.Text = m_Options.nDfltFrameRate.ToString();
            lbl_AudioInp.Text = m_Options.sDfltAudioInpName;
            chk_AudioInp.Checked = m_Options.bDfltAudioInpEnable;
            lbl_AudioSampleRate.Text = m_Options.nDfltAudioSampleRate.ToString();
            chk_ConnectAtStartup.Checked = m_Options.bConnectAtStartup;
        }

        private void FormOption_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void btn_Apply_Click(object sender, EventArgs e)
        {
            m_Options.sVideoDir = txt_VideoDir.Text;
            m_Options.sVideoFname = txt_VideoFile.Text;
            m_Options.bMergeAudio = chk_MergeAudioToVideo.Checked;
            // Text that is not a whole number, or a negative value, is ignored and the previous
            // count kept: "-5" or "abc" leave lRecFrameCount unchanged, "300" stores 300.
            long rec;
            if (long.TryParse(txt_FrameCount.Text, out rec))
            {
                if (0 <= rec)
                {
                    m_Options.lRecFrameCount = rec;
                }
            }

            m_Options.sSnapDir = txt_SnapshotDir.Text;
            m_Options.sSnapFname = txt_SnapshotFile.Text;

            // Only 1 to 65534 passes this check; "0", "70000" or non-numeric text keep the
            // previous port.
            int port;
            if (int.TryParse(txt_Port.Text, out port))
            {
                if ((0 < port) && (port < 65535))
                {
                    m_Options.nListenPort = port;
                }
            }

            m_Options.bStartServerAtStartup = chk_StartServerAtStartup.Checked;
            m_Options.bShowCallResponse = chk_CallResposeShow.Checked;
            m_Options.bDownOnlyConnect = chk_DownOnlyEnable.Checked;
            // -1 means nothing is selected, in which case the previous ring tone is kept.
            if (combo_RingTone.SelectedIndex != -1)
            {
                m_Options.nRingTone = combo_RingTone.SelectedIndex;
            }

            // Stored by name, which SetAudioOutputList matches against ProductName on the next
            // load; with no devices listed the name becomes empty.
            if (0 <= cmb_AudioDev.SelectedIndex)
            {
                m_Options.sAudioOutDev = cmb_AudioDev.Items[cmb_AudioDev.SelectedIndex].ToString();
            }
            else
            {
                m_Options.sAudioOutDev = "";
            }

            m_Options.sDfltCamName = lbl_CameraDevice.Text;
            // Both are reset first so any parse failure ends as 0 by 0. "1280x720" gives 1280 and
            // 720; "1280x" parses the width but fails the height, so both go back to 0; "720"
            // splits into one part and stays 0 by 0.
            m_Options.nDfltFrameWidth = 0;
            m_Options.nDfltFrameHeight = 0;
            int iv;
            if (lbl_FrameSize.Text != "")
            {
                string[] v = lbl_FrameSize.Text.Split('x');
                if (v.Length == 2)
                {
                    if (int.TryParse(v[0], out iv))
                    {
                        m_Options.nDfltFrameWidth = iv;
                        if (int.TryParse(v[1], out iv))
                        {
                            m_Options.nDfltFrameHeight = iv;
                        }
                        else
                        {
                            m_Options.nDfltFrameWidth = 0;
                            m_Options.nDfltFrameHeight = 0;
                        }
                    }
                }
            }

            // Frame rate and sample rate labels parse back the same way, with non-numeric text
            // becoming 0.
            if (int.TryParse(lbl_FrameRate.Text, out iv))
            {
                m_Options.nDfltFrameRate = iv;
            }
            else
            {
                m_Options.nDfltFrameRate = 0;
            }

            m_Options.bDfltAudioInpEnable = chk_AudioInp.Checked;
            m_Options.sDfltAudioInpName = lbl_AudioInp.Text;

            if (int.TryParse(lbl_AudioSampleRate.Text, out iv))
            {
                m_Options.nDfltAudioSampleRate = iv;
            }
            else
            {
                m_Options.nDfltAudioSampleRate = 0;
            }

            m_Options.bConnectAtStartup = chk_ConnectAtStartup.Checked;

            // Setting DialogResult makes a modal ShowDialog return OK, after which the caller can
            // read the edited record through GetData.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Control edits are dropped, but any default-camera change already written to
            // m_Options by btn_DfltCamRef_Click stays in it.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btn_VideoDirRef_Click(object sender, EventArgs e)
        {
            // OpenFileDialog serves as a folder picker: the placeholder file name with
            // CheckFileExists off lets the user accept while inside any folder, and only the
            // directory part of the returned path is kept.
            OpenFileDialog fdlg = new OpenFileDialog();
            fdlg.Title = Resources.IDS_SELECT_VIDEO_SAVE_FOLDER;
            fdlg.FileName = "SelectFolder";
            fdlg.Filter = "Folder | .";
            fdlg.CheckFileExists = false;
            // GetFullPath resolves a relative setting such as "." against the current working
            // directory. An empty setting leaves the dialog's own starting folder.
            if (!string.IsNullOrEmpty(m_Options.sVideoDir))
                fdlg.InitialDirectory = Path.GetFullPath(m_Options.sVideoDir);
            if (fdlg.ShowDialog(this) == DialogResult.OK)
            {
                txt_VideoDir.Text = Path.GetDirectoryName(fdlg.FileName);
            }
            fdlg.Dispose();

            return;
        }

        private void btn_SnapshotDirRef_Click(object sender, EventArgs e)
        {
            OpenFileDialog fdlg = new OpenFileDialog();
            fdlg.Title = Resources.IDS_SELECT_SNAPSHOT_SAVE_FOLDER;
            fdlg.FileName = "SelectFolder";
            fdlg.Filter = "Folder | .";
            fdlg.CheckFileExists = false;
            if (!string.IsNullOrEmpty(m_Options.sSnapDir))
                fdlg.InitialDirectory = Path.GetFullPath(m_Options.sSnapDir);
            if (fdlg.ShowDialog(this) == DialogResult.OK)
            {
                txt_SnapshotDir.Text = Path.GetDirectoryName(fdlg.FileName);
            }
            fdlg.Dispose();

            return;
        }

        /// <summary>
        /// Prefills a camera-type FormConnect dialog with the current default-camera settings. On
        /// OK the returned values replace them and the labels are refreshed in the formats Apply
        /// parses; on cancel nothing changes.
        /// </summary>
        private void btn_DfltCamRef_Click(object sender, EventArgs e)
        {
            FormConnect frm = new FormConnect();
            stConnectOpt ld = default(stConnectOpt);
            ld.nConnectType = CGlobal.CONNECT_TYPE_CAMERA;
            ld.sCamName = m_Options.sDfltCamName;
            ld.nFrameWidth = m_Options.nDfltFrameWidth;
            ld.nFrameHeight = m_Options.nDfltFrameHeight;
            ld.nFrameRate = m_Options.nDfltFrameRate;
            ld.bAudioInpEnable = m_Options.bDfltAudioInpEnable;
            ld.sAudioInpName = m_Options.sDfltAudioInpName;
            ld.nAudioSampeRate = m_Options.nDfltAudioSampleRate;

            frm.SetData(ld);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                frm.GetData(ref ld);
                m_Options.sDfltCamName = ld.sCamName;
                m_Options.nDfltFrameWidth = ld.nFrameWidth;
                m_Options.nDfltFrameHeight = ld.nFrameHeight;
                m_Options.nDfltFrameRate = ld.nFrameRate;
                m_Options.bDfltAudioInpEnable = ld.bAudioInpEnable;
                m_Options.sDfltAudioInpName = ld.sAudioInpName;
                m_Options.nDfltAudioSampleRate = ld.nAudioSampeRate;
                lbl_CameraDevice.Text = m_Options.sDfltCamName;
                lbl_FrameSize.Text = m_Options.nDfltFrameWidth.ToString() + "x" + m_Options.nDfltFrameHeight.ToString();
                lbl_FrameRate.Text = m_Options.nDfltFrameRate.ToString();
                lbl_AudioInp.Text = m_Options.sDfltAudioInpName;
                chk_AudioInp.Checked = ld.bAudioInpEnable;
                lbl_AudioSampleRate.Text = m_Options.nDfltAudioSampleRate.ToString();
            }
            frm.Dispose();
        }
    }
}
