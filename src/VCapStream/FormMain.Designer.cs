namespace VCapStream
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.ToolStripMenuItem AddMenu(System.Windows.Forms.ToolStripMenuItem parent, string text, System.Drawing.Image img, System.EventHandler click)
        {
            System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(text, img, click);
            parent.DropDownItems.Add(item);
            return item;
        }

        private void InitializeComponent()
        {
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.menuConnect = new System.Windows.Forms.ToolStripMenuItem("&Connect");
            this.menuVideo = new System.Windows.Forms.ToolStripMenuItem("&Video");
            this.menuServer = new System.Windows.Forms.ToolStripMenuItem("&Server");
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem("&Help");
            this.pic_Frame = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Frame)).BeginInit();
            this.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.menuConnect, this.menuVideo, this.menuServer, this.menuHelp });
            this.menuMain.Name = "menuMain";
            this.menu_Connect = AddMenu(this.menuConnect, "Connect...", null, this.menu_Connect_Click);
            this.menu_Disconnect = AddMenu(this.menuConnect, "Disconnect", null, this.menu_Disconnect_Click);
            this.menu_Call = AddMenu(this.menuConnect, "Call...", Properties.Resources.Call, this.menu_Call_Click);
            this.menu_HostList = AddMenu(this.menuConnect, "Server list...", null, this.menu_HostList_Click);
            this.menu_HostEdit = AddMenu(this.menuConnect, "Edit server list...", null, this.menu_HostEdit_Click);
            this.menu_VideoOption = AddMenu(this.menuVideo, "Video settings...", null, this.menu_VideoOption_Click);
            this.menu_Source = AddMenu(this.menuVideo, "Display source...", null, this.menu_Source_Click);
            this.menu_Snapshot = AddMenu(this.menuVideo, "Snapshot", Properties.Resources.Snap, this.menu_Snapshot_Click);
            this.menu_Record = AddMenu(this.menuVideo, "Record", Properties.Resources.Rec, this.menu_Record_Click);
            this.menu_RecordStop = AddMenu(this.menuVideo, "Stop recording", Properties.Resources.Stop, this.menu_RecordStop_Click);
            this.menu_ServerStart = AddMenu(this.menuServer, "Server start", Properties.Resources.Start, this.menu_ServerStart_Click);
            this.menu_ServerStop = AddMenu(this.menuServer, "Server stop", Properties.Resources.Stop, this.menu_ServerStop_Click);
            this.menu_Option = AddMenu(this.menuServer, "Options...", null, this.menu_Option_Click);
            this.menu_About = AddMenu(this.menuHelp, Properties.Resources.IDS_ABOUT_MENU, null, this.menu_About_Click);
            // 
            // pic_Frame
            // 
            this.pic_Frame.BackColor = System.Drawing.Color.Black;
            this.pic_Frame.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pic_Frame.Name = "pic_Frame";
            this.pic_Frame.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_Frame.TabStop = false;
            // 
            // FormMain
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(660, 524);
            this.Controls.Add(this.pic_Frame);
            this.Controls.Add(this.menuMain);
            this.Icon = Properties.Resources.VCapStream;
            this.MainMenuStrip = this.menuMain;
            this.MinimumSize = new System.Drawing.Size(CGlobal.MIN_WND_WIDTH, CGlobal.MIN_WND_HEIGHT);
            this.Name = "FormMain";
            this.Text = "VCapStream";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Frame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.MenuStrip menuMain;
        private System.Windows.Forms.ToolStripMenuItem menuConnect;
        private System.Windows.Forms.ToolStripMenuItem menuVideo;
        private System.Windows.Forms.ToolStripMenuItem menuServer;
        private System.Windows.Forms.ToolStripMenuItem menuHelp;
        private System.Windows.Forms.ToolStripMenuItem menu_Connect;
        private System.Windows.Forms.ToolStripMenuItem menu_Disconnect;
        private System.Windows.Forms.ToolStripMenuItem menu_Call;
        private System.Windows.Forms.ToolStripMenuItem menu_HostList;
        private System.Windows.Forms.ToolStripMenuItem menu_HostEdit;
        private System.Windows.Forms.ToolStripMenuItem menu_VideoOption;
        private System.Windows.Forms.ToolStripMenuItem menu_Source;
        private System.Windows.Forms.ToolStripMenuItem menu_Snapshot;
        private System.Windows.Forms.ToolStripMenuItem menu_Record;
        private System.Windows.Forms.ToolStripMenuItem menu_RecordStop;
        private System.Windows.Forms.ToolStripMenuItem menu_ServerStart;
        private System.Windows.Forms.ToolStripMenuItem menu_ServerStop;
        private System.Windows.Forms.ToolStripMenuItem menu_Option;
        private System.Windows.Forms.ToolStripMenuItem menu_About;
        private System.Windows.Forms.PictureBox pic_Frame;
    }
}
