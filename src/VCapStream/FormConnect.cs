/*
 * Runs a settings dialog that chooses between a local video capture source, with optional audio
 * input, and a remote server given by host and port, then hands the choice back as an
 * stConnectOpt. The caller passes the current options with SetData, shows the form, and reads the
 * result with GetData once the form has closed. On load, the form lists DirectShow video devices
 * and NAudio wave-in devices, and selecting a camera cascades into filling the frame sizes and
 * then the frame rates. The camera and server check boxes are kept mutually exclusive, and
 * SetCtrlState enables each group's controls to match them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Accord.Video.FFMPEG;
using Accord;
using Accord.Video.DirectShow;
using NAudio.Wave;

namespace VCapStream
{
    /// <summary>
    /// Value type holding every connection choice, so assigning it copies all fields at once.
    /// </summary>
    public struct stConnectOpt
    {
        /// <summary>
        /// 0 means camera capture and 1 means server, as btn_Apply_Click assigns them.
        /// </summary>
        public int nConnectType;
        public string sCamName;
        public Int32 nFrameWidth;
        public Int32 nFrameHeight;
        public Int32 nFrameRate;
        public bool bAudioInpEnable;
        public string sAudioInpName;
        public Int32 nAudioSampeRate;
        public string sServerName;
        public Int32 nServerPort;
    }

    /// <summary>
    /// Bundles the connection options with a separate stOptions value into one settings record.
    /// </summary>
    public struct stSettings
    {
        public stConnectOpt ConnectOpt;
        public stOptions Opt;
    }

    public partial class FormConnect : Form
    {
        /// <summary>
        /// Sample rates offered in the combo; Load walks exactly 11 entries, so its loop bound must
        /// change if this table grows or shrinks.
        /// </summary>
        public Int32[] AudioSampleRate = new Int32[] { 8000, 12000, 16000, 20000, 24000, 28000, 32000, 36000, 40000, 44000, 48000 };
        private stConnectOpt m_Opt;
        /// <summary>
        /// The frame size, frame rate and device lists run parallel to their combos, so a combo's
        /// SelectedIndex is used directly as an index into the matching list.
        /// </summary>
        private List<System.Drawing.Size > m_lstFrameSize;
        private List<Int32> m_lstFrameRate;
        private List<VideoCaptureDevice> m_lstDev;
        private List<Int32> m_lstAudioSampleRate;

        /// <summary>
        /// Defaults to camera mode at 640x480 and 30 fps with port 8080; nAudioSampeRate is left at
        /// 0, which Load maps to 16000 because 0 is not in the table.
        /// </summary>
        public FormConnect()
        {
            this.m_Opt.nConnectType = 0;
            this.m_Opt.sCamName = "";
            this.m_Opt.nFrameWidth = 640;
            this.m_Opt.nFrameHeight = 480;
            this.m_Opt.nFrameRate = 30;
            this.m_Opt.bAudioInpEnable = false;
            this.m_Opt.sAudioInpName = "";
            this.m_Opt.sServerName = "";
            this.m_Opt.nServerPort = 8080;
            m_lstDev = new List<VideoCaptureDevice>();
            m_lstFrameSize = new List<Size>();
            m_lstFrameRate = new List<int>();
            m_lstAudioSampleRate = new List<int>();
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the form loads, since FormConnect_Load reads m_Opt to preselect
        /// the controls.
        /// </summary>
        public void SetData(stConnectOpt opt)
        {
            this.m_Opt = opt;
        }

        /// <summary>
        /// Copies out the options; after Cancel or a non-OK close they hold the reset values, not
        /// what was on screen.
        /// </summary>
        public void GetData(ref stConnectOpt opt)
        {
            opt = this.m_Opt;
        }

        /// <summary>
        /// Returns a new device for the first video input whose name matches dev_name exactly, or
        /// null if none matches.
        /// </summary>
        public VideoCaptureDevice GetCaptureDevice(string dev_name)
        {
            FilterInfoCollection ficDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            if (ficDevices != null)
            {
                if (ficDevices.Count > 0)
                {
                    foreach (FilterInfo ficDevice in ficDevices)
                    {
                        if (ficDevice.Name == dev_name)
                        {
                            VideoCaptureDevice vcDevice = new VideoCaptureDevice(ficDevice.MonikerString);
                            if (vcDevice != null)
                            {
                                return vcDevice;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Each device name is added to the combo and its VideoCaptureDevice to m_lstDev in the
        /// same order, which is what lets the combo index pick the device later.
        /// </summary>
        private void SetCameraList(ref ComboBox combo)
        {
            combo.Items.Clear();
            FilterInfoCollection ficDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            if (ficDevices != null)
            {
                if (ficDevices.Count > 0)
                {
                    foreach (FilterInfo ficDevice in ficDevices)
                    {
                        VideoCaptureDevice vcDevice = new VideoCaptureDevice(ficDevice.MonikerString);
                        if (vcDevice != null)
                        {
                            combo.Items.Add(ficDevice.Name);
                            m_lstDev.Add(vcDevice);
                        }
                    }
                    // Selecting index 0 raises cmb_Camera_SelectedIndexChanged, so the frame size
                    // and frame rate lists are already filled before Load applies the stored
                    // camera name.
                    combo.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Lists wave-in devices by product name in NAudio device-number order; nothing is
        /// preselected here.
        /// </summary>
        private void SetAudioInputList(ref ComboBox combo)
        {
            int nPos;

            combo.Items.Clear();
            for (nPos = 0; nPos < WaveIn.DeviceCount; nPos++)
            {
                var capabilities = WaveIn.GetCapabilities(nPos);
                combo.Items.Add(capabilities.ProductName);
            }
        }

        /// <summary>
        /// Derives every control's Enabled state from the check boxes, so any handler that changes
        /// a box calls it afterwards.
        /// </summary>
        private void SetCtrlState()
        {
            if (chk_Camera.Checked)
            {
                // Setting chk_Server raises chk_Server_CheckStateChanged, which sets chk_Camera
                // back to the opposite value; the re-entry stops because CheckStateChanged fires
                // only when the state actually changes.
                chk_Server.Checked = false;
                chk_AudioInp.Enabled = true;
                if (chk_AudioInp.Checked)
                {
                    cmb_AudioInp.Enabled = true;
                }
                else
                {
                    cmb_AudioInp.Enabled = false;
                }
            }
            else
            {
                chk_Server.Checked = true;
                chk_AudioInp.Enabled = false;
                cmb_AudioInp.Enabled = false;
            }

            lbl_Camera.Enabled = chk_Camera.Checked;
            cmb_Camera.Enabled = chk_Camera.Checked;

            lbl_FrameSize.Enabled = chk_Camera.Checked;
            cmb_FrameSize.Enabled = chk_Camera.Checked;
            lbl_FrameRate.Enabled = chk_Camera.Checked;
            cmb_FrameRate.Enabled = chk_Camera.Checked;
            lbl_Fps.Enabled = chk_Camera.Checked;

            // Audio controls need both boxes checked; for example, camera on and audio off
            // disables the input combo, the sample rate combo and their labels.
            lbl_AudioInp.Enabled = chk_Camera.Checked && chk_AudioInp.Checked;
            cmb_AudioInp.Enabled = chk_Camera.Checked && chk_AudioInp.Checked;
            lbl_AudioSampleRate.Enabled = chk_Camera.Checked && chk_AudioInp.Checked;
            cmb_AudioSampleRate.Enabled = chk_Camera.Checked && chk_AudioInp.Checked;
            lbl_Hz.Enabled = chk_Camera.Checked && chk_AudioInp.Checked;

            lbl_Host.Enabled = chk_Server.Checked;
            txt_Host.Enabled = chk_Server.Checked;
            lbl_Port.Enabled = chk_Server.Checked;
            txt_Port.Enabled = chk_Server.Checked;
        }
        /// <summary>
        /// Fills the lists, preselects from m_Opt, then sets the check boxes and control states.
        /// </summary>
        private void FormConnect_Load(object sender, EventArgs e)
        {
            Int32 nSel;

            SetCameraList(ref cmb_Camera);
            SetAudioInputList(ref cmb_AudioInp);
            if (cmb_Camera.Items.Count > 0)
            {
                // FindString matches the first item starting with the stored name,
                // case-insensitively; if nothing matches, the first device is selected.
                nSel = cmb_Camera.FindString(this.m_Opt.sCamName);
                if (nSel < 0)
                {
                    nSel = 0;
                }
            }
            else
            {
                nSel = -1;
            }
            cmb_Camera.SelectedIndex = nSel;

            if (cmb_AudioInp.Items.Count > 0)
            {
                nSel = cmb_AudioInp.FindString(this.m_Opt.sAudioInpName);
                if (nSel < 0)
                {
                    nSel = 0;
                }
            }
            else
            {
                nSel = -1;
            }
            cmb_AudioInp.SelectedIndex = nSel;

            cmb_AudioSampleRate.Items.Clear();
            nSel = -1;
            // Adds each rate as text and remembers the index whose value equals the stored rate;
            // for example, a stored 44000 selects index 9.
            for (Int32 i = 0; i < 11; i++)
            {
                cmb_AudioSampleRate.Items.Add(AudioSampleRate[i].ToString());
                if (AudioSampleRate[i] == this.m_Opt.nAudioSampeRate)
                {
                    nSel = i;
                }
            }
            // Index 2 is 16000 Hz, the fallback when the stored rate is not in the table.
            if (nSel < 0)
            {
                nSel = 2;
            }
            cmb_AudioSampleRate.SelectedIndex = nSel;

            txt_Host.Text = this.m_Opt.sServerName;
            txt_Port.Text = this.m_Opt.nServerPort.ToString();

            // Any nConnectType other than 0 is shown as server mode.
            if (this.m_Opt.nConnectType == 0)
            {
                chk_Camera.Checked = true;
                chk_Server.Checked = false;
            }
            else
            {
                chk_Server.Checked = true;
                chk_Camera.Checked = false;
            }

            if (this.m_Opt.bAudioInpEnable)
            {
                chk_AudioInp.Checked = true;
            }
            else
            {
                chk_AudioInp.Checked = false;
            }

            SetCtrlState();
        }

        /// <summary>
        /// On any close without OK, including the title bar close button, the choice fields are
        /// reset so GetData reports camera mode with no device; frame size and rate are left as
        /// they were.
        /// </summary>
        private void FormConnect_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                this.m_Opt.nConnectType = 0;
                this.m_Opt.sCamName = "";
                this.m_Opt.bAudioInpEnable = false;
                this.m_Opt.sAudioInpName = "";
                this.m_Opt.sServerName = "";
                this.m_Opt.nServerPort = 8080;
            }
        }

        /// <summary>
        /// Validates only the active mode, showing a message and keeping the form open on the first
        /// missing or invalid choice, then stores the values and closes with OK.
        /// </summary>
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            int nPos;

            if (chk_Camera.Checked)
            {
                nPos = cmb_Camera.SelectedIndex;
                if (nPos < 0)
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_CAMERA_NOT_SELECTED);
                    return;
                }
                // Width, height and rate come from the parallel lists, not from parsing combo
                // text.
                this.m_Opt.sCamName = cmb_Camera.Items[nPos].ToString();

                nPos = cmb_FrameSize.SelectedIndex;
                if (nPos < 0)
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_FRAME_SIZE_NOT_SELECTED);
                    return;
                }
                this.m_Opt.nFrameWidth = m_lstFrameSize[nPos].Width;
                this.m_Opt.nFrameHeight = m_lstFrameSize[nPos].Height;

                nPos = cmb_FrameRate.SelectedIndex;
                if (nPos < 0)
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_FRAME_RATE_NOT_SELECTED);
                    return;
                }
                this.m_Opt.nFrameRate = m_lstFrameRate[nPos];

                // The audio fields are checked and stored only when audio input is ticked;
                // otherwise it is simply marked disabled.
                this.m_Opt.nConnectType = 0;
                if (chk_AudioInp.Checked)
                {
                    nPos = cmb_AudioInp.SelectedIndex;
                    if (nPos < 0)
                    {
                        CMessageBox.Show(this, Properties.Resources.IDS_AUDIO_INPUT_DEVICE_NOT_SELECTED);
                        return;
                    }
                    this.m_Opt.bAudioInpEnable = true;
                    this.m_Opt.sAudioInpName = cmb_AudioInp.Items[nPos].ToString();
                    nPos = cmb_AudioSampleRate.SelectedIndex;
                    if (nPos < 0)
                    {
                        CMessageBox.Show(this, Properties.Resources.IDS_AUDIO_SAMPLE_RATE_NOT_SELECTED);
                        return;
                    }
                    this.m_Opt.nAudioSampeRate = AudioSampleRate[nPos];
                }
                else
                {
                    this.m_Opt.bAudioInpEnable = false;
                }
            }
            else
            {
                // The host only has to be non-empty, while the port must parse as an integer from
                // 1 to 65535, so "0", "70000" or "abc" are all rejected.
                if (txt_Host.Text.Length <= 0)
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_SERVER_HOST_NAME_EMPTY);
                    return;
                }
                else if( Int32.TryParse(txt_Port.Text, out nPos) == false || nPos < 1 || 65535 < nPos )
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_INVALID_SERVER_PORT);
                    return;
                }
                this.m_Opt.nServerPort = nPos;
                this.m_Opt.sServerName = txt_Host.Text;
                this.m_Opt.nConnectType = 1;
                this.m_Opt.bAudioInpEnable = false;
            }


            // Setting OK before Close lets FormConnect_FormClosing keep the values that were just
            // stored.
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Resets the same fields as the closing handler and also puts the sample rate back to
        /// 16000.
        /// </summary>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.m_Opt.nConnectType = 0;
            this.m_Opt.sCamName = "";
            this.m_Opt.bAudioInpEnable = false;
            this.m_Opt.sAudioInpName = "";
            this.m_Opt.nAudioSampeRate = 16000;
            this.m_Opt.sServerName = "";
            this.m_Opt.nServerPort = 8080;
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void chk_Camera_CheckStateChanged(object sender, EventArgs e)
        {
            SetCtrlState();
        }

        private void chk_AudioInp_CheckStateChanged(object sender, EventArgs e)
        {
            SetCtrlState();
        }

        /// <summary>
        /// Forces chk_Camera to the opposite state, so exactly one mode stays selected whichever
        /// box the user clicks.
        /// </summary>
        private void chk_Server_CheckStateChanged(object sender, EventArgs e)
        {
            if (chk_Server.Checked)
            {
                chk_Camera.Checked = false;
            }
            else
            {
                chk_Camera.Checked = true;
            }
            SetCtrlState();
        }

        /// <summary>
        /// Rebuilds the frame size list from the chosen device's capabilities and reselects the
        /// stored width and height when they appear.
        /// </summary>
        private void cmb_Camera_SelectedIndexChanged(object sender, EventArgs e)
        {
            VideoCapabilities[] videoCapabilities;
            string cam_sel;
            int nPos;
            VideoCaptureDevice videoSource;

            nPos = cmb_Camera.SelectedIndex;
            if (nPos < 0)
            {
                return;
            }
            cam_sel = cmb_Camera.Items[nPos].ToString();

            videoSource = m_lstDev[nPos];
            if (videoSource != null)
            {
                videoCapabilities = videoSource.VideoCapabilities;
                // The stored size is formatted the same way as the items, for example 640 and 480
                // become "640x480", so IndexOf can find an exact match.
                string size_sel = this.m_Opt.nFrameWidth.ToString() + "x" + this.m_Opt.nFrameHeight.ToString();
                cmb_FrameSize.Items.Clear();
                m_lstFrameSize.Clear();

                foreach (VideoCapabilities vc in videoCapabilities)
                {
                    Size size = new Size(vc.FrameSize.Width, vc.FrameSize.Height);
                    string size_str = size.Width.ToString() + "x" + size.Height.ToString();
                    m_lstFrameSize.Add(size);
                    cmb_FrameSize.Items.Add(size_str);
                }
                if (cmb_FrameSize.Items.Count > 0)
                {
                    // When sizes repeat across capabilities, IndexOf picks the first copy; if the
                    // stored size is absent, the first size is used instead.
                    nPos = cmb_FrameSize.Items.IndexOf(size_sel);
                    if (nPos >= 0)
                    {
                        cmb_FrameSize.SelectedIndex = nPos;
                    }
                    else
                    {
                        cmb_FrameSize.SelectedIndex = 0;
                    }
                }
                else
                {
                    // No capabilities leaves the size combo empty, so the frame rate list is not
                    // rebuilt.
                    cmb_FrameSize.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Builds a descending list of frame rates for the selected size, from that size's maximum
        /// down to 5 fps.
        /// </summary>
        private void cmb_FrameSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            VideoCaptureDevice videoSource;
            VideoCapabilities[] videoCapabilities;
            int nCamPos;
            int nScPos;
            Size size_sel;
            Int32 fps_max;
            string fps_str;

            nCamPos = cmb_Camera.SelectedIndex;
            if (nCamPos < 0)
            {
                return;
            }
            videoSource = m_lstDev[nCamPos];
            videoCapabilities = videoSource.VideoCapabilities;

            nScPos = cmb_FrameSize.SelectedIndex;
            if (nScPos < 0)
            {
                return;
            }
            size_sel = m_lstFrameSize[nScPos];
            // If no capability has this size, the list falls back to a single entry of 5 fps.
            fps_max = 5;
            fps_str = this.m_Opt.nFrameRate.ToString();
            foreach (VideoCapabilities vc in videoCapabilities)
            {
                if ((vc.FrameSize.Width == size_sel.Width) && (vc.FrameSize.Height == size_sel.Height))
                {
                    fps_max = vc.MaximumFrameRate;
                    break;
                }
            }

            cmb_FrameRate.Items.Clear();
            m_lstFrameRate.Clear();
            // For example, a maximum of 30 yields 30, 29, … 5, which is 26 entries; a maximum
            // below 5 yields none.
            while (fps_max >= 5)
            {
                cmb_FrameRate.Items.Add(fps_max.ToString());
                m_lstFrameRate.Add(fps_max);
                fps_max--;
            }

            if (cmb_FrameRate.Items.Count > 0)
            {
                // With a maximum of 30 and a stored rate of 15, IndexOf("15") returns 15; a stored
                // rate missing from the list selects the highest rate at index 0.
                nCamPos = cmb_FrameRate.Items.IndexOf(fps_str);
                if (nCamPos >= 0)
                {
                    cmb_FrameRate.SelectedIndex = nCamPos;
                }
                else
                {
                    cmb_FrameRate.SelectedIndex = 0;
                }
            }
            else
            {
                cmb_FrameRate.SelectedIndex = -1;
            }
        }
    }
}
