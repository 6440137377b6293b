/*
 * Modal dialog for editing one host entry: the caller passes an stHosts through SetData before
 * ShowDialog, Load fills the host, port and note boxes from it, and after an OK result GetData
 * returns the edited values built from m_Hosts.
 */
using System;
using System.Windows.Forms;

namespace VCapStream
{
    public partial class FormHost : Form
    {
        // device option for save and load
        stHosts m_Hosts;

        public FormHost()
        {
            // initialize components 
            InitializeComponent();
        }

        // public function for setting data
        public void SetData(stHosts host)
        {
            m_Hosts = new stHosts(host);
        }

        // function returns connection data
        public stHosts GetData()
        {
            return new stHosts(m_Hosts);
        }

        // on load
        private void FormHost_Load(object sender, EventArgs e)
        {
            txt_Host.Text = m_Hosts.sHost;
            txt_Port.Text = m_Hosts.nPort.ToString();
            txt_Note.Text = m_Hosts.sNote;

            txt_Host.Focus();
        }

        // closing
        private void FormHost_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        // BUTTON: Apply
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            int n = 0;
            m_Hosts.sHost = txt_Host.Text;

            // The dialog stays open with a message when the port text is not an integer or lies
            // outside 1 to 65535; by then the host text has already been stored in m_Hosts.
            if (!Int32.TryParse(txt_Port.Text, out n))
            {
                CMessageBox.Show(this, Properties.Resources.IDS_INVALID_SERVER_PORT);
                return;
            }
            if (n < 1 || 65535 < n)
            {
                CMessageBox.Show(this, Properties.Resources.IDS_INVALID_SERVER_PORT);
                return;
            }
            m_Hosts.nPort = n;

            m_Hosts.sNote = txt_Note.Text;

            // Setting DialogResult on the modal dialog closes it and makes ShowDialog return OK.
            DialogResult = DialogResult.OK;
        }

        // BUTTON: Cancel
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
