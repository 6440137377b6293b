/*
 * Dialog that lists remote hosts as host, port and note rows and either lets the user pick one
 * connection target or edit the list, depending on the mode passed in. On load the rows come from
 * the HOSTS section of the ini file, keys HOST_000 upward, and Apply writes the current rows back
 * there in either mode. Context menu actions add, insert and edit rows through FormHost, delete
 * selected rows, and copy or paste rows as comma-separated lines. Callers set the starting options
 * with SetData before ShowDialog and read them with GetData afterwards; unless the dialog ends
 * with OK, the host is cleared and the port reset to 8080.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace VCapStream
{
    public partial class FormHostList : Form
    {
        // parent form
        private FormMain m_Parent = null;

        // operation mode
        private HOST_LIST_MODE m_eMode = HOST_LIST_MODE.HOST_LIST_MODE_SELECT;

        // reference to iniFile
        private IniFile.CIniFile m_IniFile = null;

        // output device options
        private stRemoteDev m_Opt;

        // column properties
        private stLstCols[] m_LstCols = new stLstCols[]
        {
            new stLstCols(Properties.Resources.IDS_IP_ADDRESS, 200, HorizontalAlignment.Center),
            new stLstCols(Properties.Resources.IDS_PORT_NO, 70, HorizontalAlignment.Center),
            new stLstCols(Properties.Resources.IDS_NOTE, 300, HorizontalAlignment.Left)
        };

        // Host list
        private List<stHosts> m_LstHost = new List<stHosts>();

        // public functions for initializing window
        public FormHostList()
        {
            // Defaults kept until SetData replaces them: not connected, no host, port 8080, and
            // zero frame and audio settings.
            m_Opt.bConnected = false;
            m_Opt.sHostName = "";
            m_Opt.nPortNo = 8080;

            m_Opt.nFrameWidth = 0;
            m_Opt.nFrameHeight = 0;
            m_Opt.nFrameRate = 0;

            m_Opt.bAudioInpEnable = false;
            m_Opt.nAudioSampleRate = 0;

            // refer to parent form for settings
            m_Parent = (FormMain)this.ParentForm;
            // When ParentForm is null, m_IniFile stays null here and both LoadHosts and SaveHosts
            // are skipped unless a constructor taking the parent sets it.
            if (m_Parent != null)
            {
                m_IniFile = m_Parent.m_IniFile;
            }

            m_eMode = HOST_LIST_MODE.HOST_LIST_MODE_SELECT;

            // initialize components 
            InitializeComponent();
        }

        // public functions for initializing window
        public FormHostList(FormMain parent)
            : this()
        {
            // refer to parent form for settings
            m_Parent = parent;
            // The parent must not be null, because its ini file is read directly.
            m_IniFile = m_Parent.m_IniFile;
        }

        // public functions for initializing window
        public FormHostList(FormMain parent, HOST_LIST_MODE mode)
            : this(parent)
        {
            // operation mode
            m_eMode = mode;
        }

        // set remote connection options
        public void SetData(stRemoteDev opt)
        {
            // The value passed in is stored as is; its host name preselects a matching row on load
            // and GetData returns it after the dialog closes.
            m_Opt = opt;
        }

        // get remote connection options
        public void GetData(ref stRemoteDev opt)
        {
            opt = m_Opt;
        }

        // control properties when loaded
        private void FormConnectRemote_Load(object sender, EventArgs e)
        {
            int num = -1;
            int w = 0;
            // The gap between the two buttons and the right margin beside the list are measured
            // before resizing so both can be kept after the form is widened.
            int swBtn = btn_Cancel.Left - btn_Apply.Right;
            int swRt = (ClientSize.Width - lst_Host.Right);

            // add columns
            for (int i = 0; i < m_LstCols.Length; i++)
            {
                lst_Host.Columns.Add(m_LstCols[i].sHdr, m_LstCols[i].nColW, m_LstCols[i].eAlign);
                w += m_LstCols[i].nColW;
            }

            // The list is sized to the column total plus 25, e.g. 200 + 70 + 300 = 570 gives 595,
            // and the form width follows from it with the original right margin and 20 more.
            lst_Host.Width = w + 25;
            Width = lst_Host.Width + lst_Host.Left + swRt + 20;

            // set buttons
            btn_Apply.Left = ClientSize.Width - (swRt + btn_Cancel.Width + swBtn + btn_Apply.Width);
            btn_Cancel.Left = ClientSize.Width - (swRt + btn_Cancel.Width);

            if (m_IniFile != null)
            {
                // load from ini file
                LoadHosts();
            }

            // make list items
            for (int i = 0; i < m_LstHost.Count; i++)
            {
                // Each row holds the host as its text and the port and note as sub-items 1 and 2,
                // the indices that Apply, SaveHosts, Copy and Edit read back.
                ListViewItem items = new ListViewItem(m_LstHost[i].sHost);
                ListViewItem.ListViewSubItemCollection subItems = items.SubItems;

                subItems.Add(m_LstHost[i].nPort.ToString());
                items.SubItems.Add(m_LstHost[i].sNote);

                lst_Host.Items.Add(items);

                // Only the first row whose host equals the host name from SetData, compared
                // case-sensitively, is remembered, so with duplicates the later rows stay
                // unselected.
                if (num < 0 && m_LstHost[i].sHost.Equals(m_Opt.sHostName))
                {
                    num = i;
                }
            }

            if (num >= 0)
            {
                lst_Host.Items[num].Selected = true;
            }

            // Edit mode allows several rows to be selected for delete and copy; select mode allows
            // one, so Apply has a single target.
            if (m_eMode == HOST_LIST_MODE.HOST_LIST_MODE_EDIT)
            {
                // modify device list
                lst_Host.MultiSelect = true;
                this.Text = Properties.Resources.IDS_SERVER_INFO_EDIT;
            }
            else
            {
                // select device
                lst_Host.MultiSelect = false;
                this.Text = Properties.Resources.IDS_SELECT_SERVER_HOST;
            }
        }

        private void FormConnectRemote_FormClosing(object sender, FormClosingEventArgs e)
        {
            // set invalid values to output option if cancel button is clicked
            if (DialogResult != DialogResult.OK)
            {
                // Any close that is not OK, including the window's close box, clears the host and
                // restores port 8080, so GetData then reports no host.
                m_Opt.bConnected = false;
                m_Opt.sHostName = "";
                m_Opt.nPortNo = 8080;
            }
        }

        // select pressed
        private void btn_Apply_Click(object sender, EventArgs e)
        {
            // In edit mode no row is required; Apply only saves the list and closes.
            if (m_eMode == HOST_LIST_MODE.HOST_LIST_MODE_SELECT)
            {
                // check empty
                int pt = 0, num = -1;
                // Finds the first selected row; with none selected the user is told and the dialog
                // stays open.
                for (int i = 0; i < lst_Host.Items.Count; i++)
                {
                    if (lst_Host.Items[i].Selected)
                    {
                        num = i;
                        break;
                    }
                }
                if (num < 0)
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_HOST_NOT_SELECTED);
                    return;
                }

                // multi-select error
                if (lst_Host.SelectedIndices.Count > 1)
                {
                    // More than one selected row is refused because only one target can be taken.
                    CMessageBox.Show(this, Properties.Resources.IDS_SELECTED_MULTI_LINE);
                    return;
                }

                // empty host check
                if (lst_Host.Items[num].SubItems[0].Text.Length <= 0)
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_SERVER_HOST_NAME_EMPTY);
                    return;
                }

                // integer convert
                if (!Int32.TryParse(lst_Host.Items[num].SubItems[1].Text, out pt))
                {
                    CMessageBox.Show(this, Properties.Resources.IDS_INVALID_SERVER_PORT);
                    return;
                }
                // The port text is only checked to be an integer here, not its range: a row pasted
                // as "cam1,abc,x" is rejected, while "cam1,0,x" is accepted.
                m_Opt.nPortNo = pt;

                m_Opt.sHostName = lst_Host.Items[num].SubItems[0].Text;
            }

            // save hosts
            if (m_IniFile != null)
            {
                // The list is saved in both modes, with every row added, edited, deleted or pasted
                // while the dialog was open.
                SaveHosts();
            }

            DialogResult = DialogResult.OK;
            this.Close();
        }

        // Calcel
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Cancel clears the chosen target the same way the closing handler does.
            m_Opt.sHostName = "";
            m_Opt.nPortNo = 8080;

            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // load hosts from inifile
        private void LoadHosts()
        {
            string sFileSection = "HOSTS";
            string sFileKey = "HOST_";

            // clear host list
            m_LstHost.Clear();

            // Keys HOST_000 to HOST_999 are read in order, and loading stops at the first missing
            // or malformed record, so entries after a gap or a bad record are not loaded.
            for (int i=0; i< 1000; i++)
            {
                string key = sFileKey + i.ToString("000");
                string sRec = m_IniFile[sFileSection, key, ""];

                if (sRec == null)
                {
                    // EOF
                    break;
                }

                // A record is host,port,note and fields after the third are ignored, so a note
                // containing a comma is cut at that comma; "cam1,8080,lab" gives host cam1, port
                // 8080, note lab.
                string[] s = sRec.Split(',');
                if (s.Length < 3)
                {
                    // Format Error
                    break;
                }

                stHosts host;
                host.sHost = s[0];
                int popt;
                if (!Int32.TryParse(s[1], out popt))
                {
                    // not integer
                    break;
                }
                // A port outside 1 to 65535 ends loading at this record, the same range FormHost
                // accepts.
                if (popt < 1 || 65535 < popt)
                {
                    // invalid option
                    break;
                }
                host.nPort = popt;
                host.sNote = s[2];

                m_LstHost.Add(host);
            }
        }

        // save hosts to inifile
        private void SaveHosts()
        {
            string sFileSection = "HOSTS";
            string sFileKey = "HOST_";
            string key;
            string sRec;

            int i = 0;
            // Rows are written as HOST_000, HOST_001 and onward in list order, joined with commas
            // exactly as shown, so a row's position becomes its key.
            for (; i < lst_Host.Items.Count; i++)
            {
                key = sFileKey + i.ToString("000");
                sRec = lst_Host.Items[i].SubItems[0].Text;
                sRec += "," + lst_Host.Items[i].SubItems[1].Text;
                sRec += "," + lst_Host.Items[i].SubItems[2].Text;

                m_IniFile[sFileSection, key, ""] = sRec;
            }
            // Keys after the last row are set to null while they hold a value, stopping at the
            // first empty one; shrinking a list of 5 rows to 3 clears HOST_003 and HOST_004.
            for (; i<1000; i++)
            {
                key = sFileKey + i.ToString("000");
                string sVal = m_IniFile[sFileSection, key, ""];
                if (sVal.Length > 0)
                {
                    m_IniFile[sFileSection, key, ""] = null;
                }
                else
                {
                    break;
                }
            }
        }

        // popup menu--Add
        private void popMenu_Add_Click(object sender, EventArgs e)
        {
            FormHost form = new FormHost();
            // A new entry starts with an empty host, port 8080 and an empty note, and it is
            // appended only if FormHost returns OK.
            stHosts host = new stHosts("", 8080, "");

            form.SetData(host);
            if (form.ShowDialog() == DialogResult.OK)
            {
                host = form.GetData();

                ListViewItem ins = new ListViewItem(host.sHost);
                ins.SubItems.Add(host.nPort.ToString());
                ins.SubItems.Add(host.sNote);

                lst_Host.Items.Add(ins);
            }
        }

        // popup menu--Insert
        private void popMenu_Insert_Click(object sender, EventArgs e)
        {
            // multi-select error
            if (lst_Host.SelectedIndices.Count > 1)
            {
                CMessageBox.Show(this, Properties.Resources.IDS_SELECTED_MULTI_LINE);
                return;
            }

            // The new row goes before the first selected row and pushes that row down, so a
            // selection is required.
            int num = -1;
            for (int i = 0; i < lst_Host.Items.Count; i++)
            {
                if (lst_Host.Items[i].Selected)
                {
                    num = i;
                    break;
                }
            }

            if (num < 0)
            {
                CMessageBox.Show(this, Properties.Resources.IDS_INSERT_LINE_NOT_SELECTED);
                return;
            }

            FormHost form = new FormHost();
            stHosts host = new stHosts("", 8080, "");

            form.SetData(host);
            if (form.ShowDialog() == DialogResult.OK)
            {
                host = form.GetData();

                ListViewItem ins = new ListViewItem(host.sHost);
                ins.SubItems.Add(host.nPort.ToString());
                ins.SubItems.Add(host.sNote);

                lst_Host.Items.Insert(num, ins);
            }
        }

        // popup menu--Delete
        private void popMenu_Delete_Click(object sender, EventArgs e)
        {
            // Walking from the end means removing a row does not shift the indices still to be
            // checked.
            for (int i = lst_Host.Items.Count-1; i >=0; i--)
            {
                if (lst_Host.Items[i].Selected)
                {
                    lst_Host.Items.RemoveAt(i);
                }
            }
        }

        // popup menu--Edit
        private void popMenu_Edit_Click(object sender, EventArgs e)
        {
            // multi-select error
            if (lst_Host.SelectedIndices.Count > 1)
            {
                CMessageBox.Show(this, Properties.Resources.IDS_SELECTED_MULTI_LINE);
                return;
            }

            int num = -1;
            for (int i=0; i<lst_Host.Items.Count; i++)
            {
                if (lst_Host.Items[i].Selected)
                {
                    num = i;
                    break;
                }
            }

            if (num < 0)
            {
                CMessageBox.Show(this, Properties.Resources.IDS_EDIT_LINE_NOT_SELECTED);
                return;
            }

            ListViewItem edit = lst_Host.Items[num];
            stHosts host;

            host.sHost = edit.SubItems[0].Text;
            // a non-numeric port is shown as 0
            Int32.TryParse(edit.SubItems[1].Text, out host.nPort);
            host.sNote = edit.SubItems[2].Text;

            FormHost form = new FormHost();
            form.SetData(host);
            if (form.ShowDialog() == DialogResult.OK)
            {
                host = form.GetData();

                edit = new ListViewItem(host.sHost);
                edit.SubItems.Add(host.nPort.ToString());
                edit.SubItems.Add(host.sNote);

                // The edited values replace the row at the same index with a newly built item.
                lst_Host.Items[num] = edit;
            }
        }

        // popup menu--Select All
        private void popMenu_SelectAll_Click(object sender, EventArgs e)
        {
            for (int i=0; i<lst_Host.Items.Count; i++)
            {
                lst_Host.Items[i].Selected = true;
            }
        }

        // popup menu--Select none
        private void popMenu_SelectNone_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < lst_Host.Items.Count; i++)
            {
                lst_Host.Items[i].Selected = false;
            }
        }

        // popup menu--Copy
        private void popMenu_Copy_Click(object sender, EventArgs e)
        {
            string sCpy = "";

            // Each selected row becomes one host,port,note line, lines joined by CRLF with no
            // trailing break, the format that Paste and LoadHosts split on.
            for (int i=0; i<lst_Host.Items.Count; i++)
            {
                if (lst_Host.Items[i].Selected)
                {
                    if (sCpy.Length > 0)
                    {
                        sCpy += "\r\n";
                    }
                    sCpy += lst_Host.Items[i].SubItems[0].Text;
                    sCpy += "," + lst_Host.Items[i].SubItems[1].Text;
                    sCpy += "," + lst_Host.Items[i].SubItems[2].Text;
                }
            }

            // Nothing is written to the clipboard when no row is selected, and a clipboard failure
            // is shown in a message box instead of propagating.
            if (sCpy.Length > 0)
            {
                try
                {
                    Clipboard.SetText(sCpy);
                }
                catch (Exception error)
                {
                    MessageBox.Show("Clipboard Copy Error:" + error.Message);
                }
            }
        }

        // popup menu--Paste
        private void popMenu_Paste_Click(object sender, EventArgs e)
        {
            string clip = "";
            string[] sLineSep = { "\r\n", "\n" };

            try
            {
                clip = Clipboard.GetText();
            }
            catch (Exception error)
            {
                MessageBox.Show("Clipboard Copy Error:" + error.Message);
                return;
            }

            int num = -1;
            for (int i = 0; i < lst_Host.Items.Count; i++)
            {
                if (lst_Host.Items[i].Selected)
                {
                    num = i;
                    break;
                }
            }

            // Lines are split on either CRLF or LF; lines with fewer than three comma fields,
            // empty ones included, are skipped, extra fields are dropped, and the port text is not
            // checked.
            string[] cmd = clip.Split(sLineSep, StringSplitOptions.None);
            for (int i=0; i<cmd.Length; i++)
            {
                string[] list = cmd[i].Split(',');
                if (list.Length > 2)
                {
                    ListViewItem paste = new ListViewItem(list[0]);
                    paste.SubItems.Add(list[1]);
                    paste.SubItems.Add(list[2]);

                    // Without a selection the rows are appended; otherwise they go before the
                    // first selected row, and num advances so the pasted lines keep their
                    // clipboard order.
                    if (num < 0)
                    {
                        lst_Host.Items.Add(paste);
                    }
                    else
                    {
                        lst_Host.Items.Insert(num, paste);
                        num++;
                    }
                }
            }
        }
    }
}
