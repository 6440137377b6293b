namespace VCapStream
{
    partial class FormConnect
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConnect));
            this.grp_Server = new System.Windows.Forms.GroupBox();
            this.chk_Server = new System.Windows.Forms.CheckBox();
            this.txt_Port = new System.Windows.Forms.TextBox();
            this.lbl_Port = new System.Windows.Forms.Label();
            this.txt_Host = new System.Windows.Forms.TextBox();
            this.lbl_Host = new System.Windows.Forms.Label();
            this.grp_Camera = new System.Windows.Forms.GroupBox();
            this.cmb_AudioInp = new System.Windows.Forms.ComboBox();
            this.lbl_AudioInp = new System.Windows.Forms.Label();
            this.chk_AudioInp = new System.Windows.Forms.CheckBox();
            this.chk_Camera = new System.Windows.Forms.CheckBox();
            this.cmb_FrameSize = new System.Windows.Forms.ComboBox();
            this.cmb_AudioSampleRate = new System.Windows.Forms.ComboBox();
            this.cmb_FrameRate = new System.Windows.Forms.ComboBox();
            this.lbl_Hz = new System.Windows.Forms.Label();
            this.lbl_FrameSize = new System.Windows.Forms.Label();
            this.lbl_AudioSampleRate = new System.Windows.Forms.Label();
            this.lbl_Fps = new System.Windows.Forms.Label();
            this.lbl_FrameRate = new System.Windows.Forms.Label();
            this.cmb_Camera = new System.Windows.Forms.ComboBox();
            this.lbl_Camera = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Apply = new System.Windows.Forms.Button();
            this.grp_Server.SuspendLayout();
            this.grp_Camera.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp_Server
            // 
            resources.ApplyResources(this.grp_Server, "grp_Server");
            this.grp_Server.Controls.Add(this.chk_Server);
            this.grp_Server.Controls.Add(this.txt_Port);
            this.grp_Server.Controls.Add(this.lbl_Port);
            this.grp_Server.Controls.Add(this.txt_Host);
            this.grp_Server.Controls.Add(this.lbl_Host);
            this.grp_Server.Name = "grp_Server";
            this.grp_Server.TabStop = false;
            // 
            // chk_Server
            // 
            resources.ApplyResources(this.chk_Server, "chk_Server");
            this.chk_Server.Name = "chk_Server";
            this.chk_Server.UseVisualStyleBackColor = true;
            this.chk_Server.CheckStateChanged += new System.EventHandler(this.chk_Server_CheckStateChanged);
            // 
            // txt_Port
            // 
            resources.ApplyResources(this.txt_Port, "txt_Port");
            this.txt_Port.Name = "txt_Port";
            // 
            // lbl_Port
            // 
            resources.ApplyResources(this.lbl_Port, "lbl_Port");
            this.lbl_Port.Name = "lbl_Port";
            // 
            // txt_Host
            // 
            resources.ApplyResources(this.txt_Host, "txt_Host");
            this.txt_Host.Name = "txt_Host";
            // 
            // lbl_Host
            // 
            resources.ApplyResources(this.lbl_Host, "lbl_Host");
            this.lbl_Host.Name = "lbl_Host";
            // 
            // grp_Camera
            // 
            resources.ApplyResources(this.grp_Camera, "grp_Camera");
            this.grp_Camera.Controls.Add(this.cmb_AudioInp);
            this.grp_Camera.Controls.Add(this.lbl_AudioInp);
            this.grp_Camera.Controls.Add(this.chk_AudioInp);
            this.grp_Camera.Controls.Add(this.chk_Camera);
            this.grp_Camera.Controls.Add(this.cmb_FrameSize);
            this.grp_Camera.Controls.Add(this.cmb_AudioSampleRate);
            this.grp_Camera.Controls.Add(this.cmb_FrameRate);
            this.grp_Camera.Controls.Add(this.lbl_Hz);
            this.grp_Camera.Controls.Add(this.lbl_FrameSize);
            this.grp_Camera.Controls.Add(this.lbl_AudioSampleRate);
            this.grp_Camera.Controls.Add(this.lbl_Fps);
            this.grp_Camera.Controls.Add(this.lbl_FrameRate);
            this.grp_Camera.Controls.Add(this.cmb_Camera);
            this.grp_Camera.Controls.Add(this.lbl_Camera);
            this.grp_Camera.Name = "grp_Camera";
            this.grp_Camera.TabStop = false;
            // 
            // cmb_AudioInp
            // 
            resources.ApplyResources(this.cmb_AudioInp, "cmb_AudioInp");
            this.cmb_AudioInp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_AudioInp.FormattingEnabled = true;
            this.cmb_AudioInp.Name = "cmb_AudioInp";
            // 
            // lbl_AudioInp
            // 
            resources.ApplyResources(this.lbl_AudioInp, "lbl_AudioInp");
            this.lbl_AudioInp.Name = "lbl_AudioInp";
            // 
            // chk_AudioInp
            // 
            resources.ApplyResources(this.chk_AudioInp, "chk_AudioInp");
            this.chk_AudioInp.Name = "chk_AudioInp";
            this.chk_AudioInp.UseVisualStyleBackColor = true;
            this.chk_AudioInp.CheckStateChanged += new System.EventHandler(this.chk_AudioInp_CheckStateChanged);
            // 
            // chk_Camera
            // 
            resources.ApplyResources(this.chk_Camera, "chk_Camera");
            this.chk_Camera.Name = "chk_Camera";
            this.chk_Camera.UseVisualStyleBackColor = true;
            this.chk_Camera.CheckStateChanged += new System.EventHandler(this.chk_Camera_CheckStateChanged);
            // 
            // cmb_FrameSize
            // 
            resources.ApplyResources(this.cmb_FrameSize, "cmb_FrameSize");
            this.cmb_FrameSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_FrameSize.FormattingEnabled = true;
            this.cmb_FrameSize.Name = "cmb_FrameSize";
            this.cmb_FrameSize.SelectedIndexChanged += new System.EventHandler(this.cmb_FrameSize_SelectedIndexChanged);
            // 
            // cmb_AudioSampleRate
            // 
            resources.ApplyResources(this.cmb_AudioSampleRate, "cmb_AudioSampleRate");
            this.cmb_AudioSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_AudioSampleRate.FormattingEnabled = true;
            this.cmb_AudioSampleRate.Name = "cmb_AudioSampleRate";
            // 
            // cmb_FrameRate
            // 
            resources.ApplyResources(this.cmb_FrameRate, "cmb_FrameRate");
            this.cmb_FrameRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_FrameRate.FormattingEnabled = true;
            this.cmb_FrameRate.Name = "cmb_FrameRate";
            // 
            // lbl_Hz
            // 
            resources.ApplyResources(this.lbl_Hz, "lbl_Hz");
            this.lbl_Hz.Name = "lbl_Hz";
            // 
            // lbl_FrameSize
            // 
            resources.ApplyResources(this.lbl_FrameSize, "lbl_FrameSize");
            this.lbl_FrameSize.Name = "lbl_FrameSize";
            // 
            // lbl_AudioSampleRate
            // 
            resources.ApplyResources(this.lbl_AudioSampleRate, "lbl_AudioSampleRate");
            this.lbl_AudioSampleRate.Name = "lbl_AudioSampleRate";
            // 
            // lbl_Fps
            // 
            resources.ApplyResources(this.lbl_Fps, "lbl_Fps");
            this.lbl_Fps.Name = "lbl_Fps";
            // 
            // lbl_FrameRate
            // 
            resources.ApplyResources(this.lbl_FrameRate, "lbl_FrameRate");
            this.lbl_FrameRate.Name = "lbl_FrameRate";
            // 
            // cmb_Camera
            // 
            resources.ApplyResources(this.cmb_Camera, "cmb_Camera");
            this.cmb_Camera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_Camera.FormattingEnabled = true;
            this.cmb_Camera.Name = "cmb_Camera";
            this.cmb_Camera.SelectedIndexChanged += new System.EventHandler(this.cmb_Camera_SelectedIndexChanged);
            // 
            // lbl_Camera
            // 
            resources.ApplyResources(this.lbl_Camera, "lbl_Camera");
            this.lbl_Camera.Name = "lbl_Camera";
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_Apply
            // 
            resources.ApplyResources(this.btn_Apply, "btn_Apply");
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.UseVisualStyleBackColor = true;
            this.btn_Apply.Click += new System.EventHandler(this.btn_Apply_Click);
            // 
            // FormConnect
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grp_Server);
            this.Controls.Add(this.grp_Camera);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Apply);
            this.Name = "FormConnect";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormConnect_FormClosing);
            this.Load += new System.EventHandler(this.FormConnect_Load);
            this.grp_Server.ResumeLayout(false);
            this.grp_Server.PerformLayout();
            this.grp_Camera.ResumeLayout(false);
            this.grp_Camera.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox grp_Server;
        private System.Windows.Forms.CheckBox chk_Server;
        private System.Windows.Forms.TextBox txt_Port;
        private System.Windows.Forms.Label lbl_Port;
        private System.Windows.Forms.TextBox txt_Host;
        private System.Windows.Forms.Label lbl_Host;
        private System.Windows.Forms.GroupBox grp_Camera;
        private System.Windows.Forms.CheckBox chk_Camera;
        private System.Windows.Forms.ComboBox cmb_Camera;
        private System.Windows.Forms.Label lbl_Camera;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Apply;
        private System.Windows.Forms.ComboBox cmb_AudioInp;
        private System.Windows.Forms.Label lbl_AudioInp;
        private System.Windows.Forms.CheckBox chk_AudioInp;
        private System.Windows.Forms.ComboBox cmb_FrameRate;
        private System.Windows.Forms.Label lbl_FrameRate;
        private System.Windows.Forms.ComboBox cmb_FrameSize;
        private System.Windows.Forms.Label lbl_FrameSize;
        private System.Windows.Forms.Label lbl_Fps;
        private System.Windows.Forms.ComboBox cmb_AudioSampleRate;
        private System.Windows.Forms.Label lbl_Hz;
        private System.Windows.Forms.Label lbl_AudioSampleRate;
    }
}
