namespace VCapStream
{
    partial class FormConnectRemote
    {
        private global::System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(FormConnectRemote));
            this.btn_Cancel = new global::System.Windows.Forms.Button();
            this.txt_Port = new global::System.Windows.Forms.TextBox();
            this.lbl_Port = new global::System.Windows.Forms.Label();
            this.txt_Host = new global::System.Windows.Forms.TextBox();
            this.btn_Apply = new global::System.Windows.Forms.Button();
            this.lbl_Host = new global::System.Windows.Forms.Label();
            this.groupBox1 = new global::System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new global::System.EventHandler(this.btn_Cancel_Click);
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
            // btn_Apply
            // 
            resources.ApplyResources(this.btn_Apply, "btn_Apply");
            this.btn_Apply.Name = "btn_Apply";
            this.btn_Apply.UseVisualStyleBackColor = true;
            this.btn_Apply.Click += new global::System.EventHandler(this.btn_Apply_Click);
            // 
            // lbl_Host
            // 
            resources.ApplyResources(this.lbl_Host, "lbl_Host");
            this.lbl_Host.Name = "lbl_Host";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txt_Host);
            this.groupBox1.Controls.Add(this.txt_Port);
            this.groupBox1.Controls.Add(this.lbl_Host);
            this.groupBox1.Controls.Add(this.lbl_Port);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // FormConnectRemote
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Apply);
            this.Name = "FormConnectRemote";
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.FormConnectRemote_FormClosing);
            this.Load += new global::System.EventHandler(this.FormConnectRemote_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private global::System.Windows.Forms.Button btn_Cancel;
        private global::System.Windows.Forms.TextBox txt_Port;
        private global::System.Windows.Forms.Label lbl_Port;
        private global::System.Windows.Forms.TextBox txt_Host;
        private global::System.Windows.Forms.Button btn_Apply;
        private global::System.Windows.Forms.Label lbl_Host;
        private global::System.Windows.Forms.GroupBox groupBox1;

        #endregion
    }
}
