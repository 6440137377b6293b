/*
 * Edits a remote device's host name and port in a dialog. The caller passes settings in with
 * SetData before showing the form, Load copies host and port into the text boxes, Apply checks and
 * stores them with DialogResult OK, and GetData returns the settings afterwards. Cancel, or any
 * close without OK, resets the host to empty and the port to 8080.
 */
using System;
using System.Windows.Forms;

namespace VCapStream
{
    public partial class FormConnectRemote : Form
    {
        private stRemoteDev m_Opt;

        public FormConnectRemote()
        {
            m_Opt.bConnected = false;
            m_Opt.sHostName = "";
            // 8080 is the default port, and Cancel and FormClosing restore the same value.
            m_Opt.nPortNo = 8080;
            m_Opt.nFrameWidth = 0;
            m_Opt.nFrameHeight = 0;
            m_Opt.nFrameRate = 0;
            m_Opt.bAudioInpEnable = false;
            m_Opt.nAudioSampleRate = 0;
            InitializeComponent();
        }

        public void SetData(stRemoteDev opt)
        {
            m_Opt = opt;
        }

        public void GetData(ref stRemoteDev opt)
        {
            opt = m_Opt;
        }

        private void SetCtrlState()
        {
            lbl_Host.Enabled = true;
            txt_Host.Enabled = true;

            lbl_Port.Enabled = true;
            txt_Port.Enabled = true;
        }

        private void FormConnectRemote_Load(object sender, EventArgs e)
        {
            txt_Host.Text = m_Opt.sHostName;
            txt_Port.Text = m_Opt.nPortNo.ToString();

            SetCtrlState();
        }

        private void FormConnectRemote_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing also runs after Apply, so this check keeps the applied values and clears
            // only closes that are not OK.
            if (DialogResult != DialogResult.OK) {
                m_Opt.bConnected = false;
                m_Opt.sHostName = "";
                m_Opt.nPortNo = 8080;
            }
        }

        private void btn_Apply_Click(object sender, EventArgs e)
        {
            int port_no;

            if(txt_Host.Text.Length <= 0) {
                CMessageBox.Show(this, Properties.Resources.IDS_SERVER_HOST_NAME_EMPTY);
            }
            else if(int.TryParse(txt_Port.Text, out port_no) == false || port_no < 1 || 65535 < port_no) {
                CMessageBox.Show(this, Properties.Resources.IDS_INVALID_SERVER_PORT);
            }
            else {
                m_Opt.nPortNo = port_no;
                m_Opt.sHostName = txt_Host.Text;

                // DialogResult is set before Close so that FormClosing sees OK and keeps the
                // stored host and port.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            m_Opt.sHostName = "";
            m_Opt.nPortNo = 8080;

            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
