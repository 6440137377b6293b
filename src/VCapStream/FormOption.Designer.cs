namespace VCapStream
{
    partial class FormOption
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOption));
            this.grp_Server = new System.Windows.Forms.GroupBox();
            this.combo_RingTone = new System.Windows.Forms.ComboBox();
            this.lbl_RingTone = new System.Windows.Forms.Label();
            this.txt_Port = new System.Windows.Forms.TextBox();
            this.lbl_Port = new System.Windows.Forms.Label();
            this.chk_StartServerAtStartup = new System.Windows.Forms.CheckBox();
            this.chk_DownOnlyEnable = new System.Windows.Forms.CheckBox();
            this.chk_CallResposeShow = new System.Windows.Forms.CheckBox();
            this.grp_File = new System.Windows.Forms.GroupBox();
            this.chk_MergeAudioToVideo = new System.Windows.Forms.CheckBox();
            this.lbl_FrameCountNote = new System.Windows.Forms.Label();
            this.lbl_FrameCount = new System.Windows.Forms.Label();
            this.txt_FrameCount = new System.Windows.Forms.TextBox();
            this.lbl_MaxRecFrame = new System.Windows.Forms.Label();
            this.txt_VideoFile = new System.Windows.Forms.TextBox();
            this.lbl_SnapshotFileExt = new System.Windows.Forms.Label();
            this.lbl_MergeAudioNote = new System.Windows.Forms.Label();
            this.lbl_VideoFileExt = new System.Windows.Forms.Label();
            this.txt_SnapshotFile = new System.Windows.Forms.TextBox();
            this.lbl_MergeAudioToVideo = new System.Windows.Forms.Label();
            this.lbl_VideoFile = new System.Windows.Forms.Label();
            this.lbl_SnapshotFile = new System.Windows.Forms.Label();
            this.txt_SnapshotDir = new System.Windows.Forms.TextBox();
            this.lbl_SnapshotDir = new System.Windows.Forms.Label();
            this.txt_VideoDir = new System.Windows.Forms.TextBox();
            this.btn_SnapshotDirRef = new System.Windows.Forms.Button();
            this.lbl_VideoDir = new System.Windows.Forms.Label();
            this.btn_VideoDirRef = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_Apply = new System.Windows.Forms.Button();
            this.lbl_SoundDevices = new System.Windows.Forms.Label();
            this.grp_OutAudio = new System.Windows.Forms.GroupBox();
            this.cmb_AudioDev = new System.Windows.Forms.ComboBox();
            this.grp_DefaultCam = new System.Windows.Forms.GroupBox();
            this.grp_Camera = new System.Windows.Forms.GroupBox();
            this.lbl_Camera_Ttl = new System.Windows.Forms.Label();
            this.lbl_FrameRate = new System.Windows.Forms.Label();
            this.lbl_FrameRate_Ttl = new System.Windows.Forms.Label();
            this.lbl_FrameSize = new System.Windows.Forms.Label();
            this.lbl_Fps = new System.Windows.Forms.Label();
            this.lbl_FrameSize_Ttl = new System.Windows.Forms.Label();
            this.lbl_CameraDevice = new System.Windows.Forms.Label();
            this.chk_ConnectAtStartup = new System.Windows.Forms.CheckBox();
            this.btn_DfltCamRef = new System.Windows.Forms.Button();
            this.grp_InpAudio = new System.Windows.Forms.GroupBox();
            this.chk_AudioInp = new System.Windows.Forms.CheckBox();
            this.lbl_AudioSampleRate = new System.Windows.Forms.Label();
            this.lbl_AudioInp = new System.Windows.Forms.Label();
            this.lbl_AudioInp_Ttl = new System.Windows.Forms.Label();
            this.lbl_AudioSampleRate_Ttl = new System.Windows.Forms.Label();
            this.lbl_Hz = new System.Windows.Forms.Label();
            this.grp_Server.SuspendLayout();
            this.grp_File.SuspendLayout();
            this.grp_OutAudio.SuspendLayout();
            this.grp_DefaultCam.SuspendLayout();
            this.grp_Camera.SuspendLayout();
            this.grp_InpAudio.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp_Server
            // 
            resources.ApplyResources(this.grp_Server, "grp_Server");
            this.grp_Server.Controls.Add(this.combo_RingTone);
            this.grp_Server.Controls.Add(this.lbl_RingTone);
            this.grp_Server.Controls.Add(this.txt_Port);
            this.grp_Server.Controls.Add(this.lbl_Port);
            this.grp_Server.Controls.Add(this.chk_StartServerAtStartup);
            this.grp_Server.Controls.Add(this.chk_DownOnlyEnable);
            this.grp_Server.Controls.Add(this.chk_CallResposeShow);
            this.grp_Server.Name = "grp_Server";
            this.grp_Server.TabStop = false;
            // 
            // combo_RingTone
            // 
            resources.ApplyResources(this.combo_RingTone, "combo_RingTone");
            this.combo_RingTone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_RingTone.FormattingEnabled = true;
            this.combo_RingTone.Items.AddRange(new object[] {
            resources.GetString("combo_RingTone.Items"),
            resources.GetString("combo_RingTone.Items1"),
            resources.GetString("combo_RingTone.Items2"),
            resources.GetString("combo_RingTone.Items3"),
            resources.GetString("combo_RingTone.Items4")});
            this.combo_RingTone.Name = "combo_RingTone";
            // 
            // lbl_RingTone
            // 
            resources.ApplyResources(this.lbl_RingTone, "lbl_RingTone");
            this.lbl_RingTone.Name = "lbl_RingTone";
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
            // chk_StartServerAtStartup
            // 
            resources.ApplyResources(this.chk_StartServerAtStartup, "chk_StartServerAtStartup");
            this.chk_StartServerAtStartup.Name = "chk_StartServerAtStartup";
            this.chk_StartServerAtStartup.UseVisualStyleBackColor = true;
            // 
            // chk_DownOnlyEnable
            // 
            resources.ApplyResources(this.chk_DownOnlyEnable, "chk_DownOnlyEnable");
            this.chk_DownOnlyEnable.Name = "chk_DownOnlyEnable";
            this.chk_DownOnlyEnable.UseVisualStyleBackColor = true;
            // 
            // chk_CallResposeShow
            // 
            resources.ApplyResources(this.chk_CallResposeShow, "chk_CallResposeShow");
            this.chk_CallResposeShow.Name = "chk_CallResposeShow";
            this.chk_CallResposeShow.UseVisualStyleBackColor = true;
            // 
            // grp_File
            // 
            resources.ApplyResources(this.grp_File, "grp_File");
            this.grp_File.Controls.Add(this.chk_MergeAudioToVideo);
            this.grp_File.Controls.Add(this.lbl_FrameCountNote);
            this.grp_File.Controls.Add(this.lbl_FrameCount);
            this.grp_File.Controls.Add(this.txt_FrameCount);
            this.grp_File.Controls.Add(this.lbl_MaxRecFrame);
            this.grp_File.Controls.Add(this.txt_VideoFile);
            this.grp_File.Controls.Add(this.lbl_SnapshotFileExt);
            this.grp_File.Controls.Add(this.lbl_MergeAudioNote);
            this.grp_File.Controls.Add(this.lbl_VideoFileExt);
            this.grp_File.Controls.Add(this.txt_SnapshotFile);
            this.grp_File.Controls.Add(this.lbl_MergeAudioToVideo);
            this.grp_File.Controls.Add(this.lbl_VideoFile);
            this.grp_File.Controls.Add(this.lbl_SnapshotFile);
            this.grp_File.Controls.Add(this.txt_SnapshotDir);
            this.grp_File.Controls.Add(this.lbl_SnapshotDir);
            this.grp_File.Controls.Add(this.txt_VideoDir);
            this.grp_File.Controls.Add(this.btn_SnapshotDirRef);
            this.grp_File.Controls.Add(this.lbl_VideoDir);
            this.grp_File.Controls.Add(this.btn_VideoDirRef);
            this.grp_File.Name = "grp_File";
            this.grp_File.TabStop = false;
            // 
            // chk_MergeAudioToVideo
            // 
            resources.ApplyResources(this.chk_MergeAudioToVideo, "chk_MergeAudioToVideo");
            this.chk_MergeAudioToVideo.Name = "chk_MergeAudioToVideo";
            this.chk_MergeAudioToVideo.UseVisualStyleBackColor = true;
            // 
            // lbl_FrameCountNote
            // 
            resources.ApplyResources(this.lbl_FrameCountNote, "lbl_FrameCountNote");
            this.lbl_FrameCountNote.Name = "lbl_FrameCountNote";
            // 
            // lbl_FrameCount
            // 
            resources.ApplyResources(this.lbl_FrameCount, "lbl_FrameCount");
            this.lbl_FrameCount.Name = "lbl_FrameCount";
            // 
            // txt_FrameCount
            // 
            resources.ApplyResources(this.txt_FrameCount, "txt_FrameCount");
            this.txt_FrameCount.Name = "txt_FrameCount";
            // 
            // lbl_MaxRecFrame
            // 
            resources.ApplyResources(this.lbl_MaxRecFrame, "lbl_MaxRecFrame");
            this.lbl_MaxRecFrame.Name = "lbl_MaxRecFrame";
            // 
            // txt_VideoFile
            // 
            resources.ApplyResources(this.txt_VideoFile, "txt_VideoFile");
            this.txt_VideoFile.Name = "txt_VideoFile";
            // 
            // lbl_SnapshotFileExt
            // 
            resources.ApplyResources(this.lbl_SnapshotFileExt, "lbl_SnapshotFileExt");
            this.lbl_SnapshotFileExt.Name = "lbl_SnapshotFileExt";
            // 
            // lbl_MergeAudioNote
            // 
            resources.ApplyResources(this.lbl_MergeAudioNote, "lbl_MergeAudioNote");
            this.lbl_MergeAudioNote.Name = "lbl_MergeAudioNote";
            // 
            // lbl_VideoFileExt
            // 
            resources.ApplyResources(this.lbl_VideoFileExt, "lbl_VideoFileExt");
            this.lbl_VideoFileExt.Name = "lbl_VideoFileExt";
            // 
            // txt_SnapshotFile
            // 
            resources.ApplyResources(this.txt_SnapshotFile, "txt_SnapshotFile");
            this.txt_SnapshotFile.Name = "txt_SnapshotFile";
            // 
            // lbl_MergeAudioToVideo
            // 
            resources.ApplyResources(this.lbl_MergeAudioToVideo, "lbl_MergeAudioToVideo");
            this.lbl_MergeAudioToVideo.Name = "lbl_MergeAudioToVideo";
            // 
            // lbl_VideoFile
            // 
            resources.ApplyResources(this.lbl_VideoFile, "lbl_VideoFile");
            this.lbl_VideoFile.Name = "lbl_VideoFile";
            // 
            // lbl_SnapshotFile
            // 
            resources.ApplyResources(this.lbl_SnapshotFile, "lbl_SnapshotFile");
            this.lbl_SnapshotFile.Name = "lbl_SnapshotFile";
            // 
            // txt_SnapshotDir
            // 
            resources.ApplyResources(this.txt_SnapshotDir, "txt_SnapshotDir");
            this.txt_SnapshotDir.Name = "txt_SnapshotDir";
            // 
            // lbl_SnapshotDir
            // 
            resources.ApplyResources(this.lbl_SnapshotDir, "lbl_SnapshotDir");
            this.lbl_SnapshotDir.Name = "lbl_SnapshotDir";
            // 
            // txt_VideoDir
            // 
            resources.ApplyResources(this.txt_VideoDir, "txt_VideoDir");
            this.txt_VideoDir.Name = "txt_VideoDir";
            // 
            // btn_SnapshotDirRef
            // 
            resources.ApplyResources(this.btn_SnapshotDirRef, "btn_SnapshotDirRef");
            this.btn_SnapshotDirRef.Name = "btn_SnapshotDirRef";
            this.btn_SnapshotDirRef.UseVisualStyleBackColor = true;
            this.btn_SnapshotDirRef.Click += new System.EventHandler(this.btn_SnapshotDirRef_Click);
            // 
            // lbl_VideoDir
            // 
            resources.ApplyResources(this.lbl_VideoDir, "lbl_VideoDir");
            this.lbl_VideoDir.Name = "lbl_VideoDir";
            // 
            // btn_VideoDirRef
            // 
            resources.ApplyResources(this.btn_VideoDirRef, "btn_VideoDirRef");
            this.btn_VideoDirRef.Name = "btn_VideoDirRef";
            this.btn_VideoDirRef.UseVisualStyleBackColor = true;
            this.btn_VideoDirRef.Click += new System.EventHandler(this.btn_VideoDirRef_Click);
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
            // lbl_SoundDevices
            // 
            resources.ApplyResources(this.lbl_SoundDevices, "lbl_SoundDevices");
            this.lbl_SoundDevices.Name = "lbl_SoundDevices";
            // 
            // grp_OutAudio
            // 
            resources.ApplyResources(this.grp_OutAudio, "grp_OutAudio");
            this.grp_OutAudio.Controls.Add(this.cmb_AudioDev);
            this.grp_OutAudio.Controls.Add(this.lbl_SoundDevices);
            this.grp_OutAudio.Name = "grp_OutAudio";
            this.grp_OutAudio.TabStop = false;
            // 
            // cmb_AudioDev
            // 
            resources.ApplyResources(this.cmb_AudioDev, "cmb_AudioDev");
            this.cmb_AudioDev.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_AudioDev.FormattingEnabled = true;
            this.cmb_AudioDev.Name = "cmb_AudioDev";
            // 
            // grp_DefaultCam
            // 
            resources.ApplyResources(this.grp_DefaultCam, "grp_DefaultCam");
            this.grp_DefaultCam.Controls.Add(this.grp_Camera);
            this.grp_DefaultCam.Controls.Add(this.chk_ConnectAtStartup);
            this.grp_DefaultCam.Controls.Add(this.btn_DfltCamRef);
            this.grp_DefaultCam.Controls.Add(this.grp_InpAudio);
            this.grp_DefaultCam.Name = "grp_DefaultCam";
            this.grp_DefaultCam.TabStop = false;
            // 
            // grp_Camera
            // 
            resources.ApplyResources(this.grp_Camera, "grp_Camera");
            this.grp_Camera.Controls.Add(this.lbl_Camera_Ttl);
            this.grp_Camera.Controls.Add(this.lbl_FrameRate);
            this.grp_Camera.Controls.Add(this.lbl_FrameRate_Ttl);
            this.grp_Camera.Controls.Add(this.lbl_FrameSize);
            this.grp_Camera.Controls.Add(this.lbl_Fps);
            this.grp_Camera.Controls.Add(this.lbl_FrameSize_Ttl);
            this.grp_Camera.Controls.Add(this.lbl_CameraDevice);
            this.grp_Camera.Name = "grp_Camera";
            this.grp_Camera.TabStop = false;
            // 
            // lbl_Camera_Ttl
            // 
            resources.ApplyResources(this.lbl_Camera_Ttl, "lbl_Camera_Ttl");
            this.lbl_Camera_Ttl.Name = "lbl_Camera_Ttl";
            // 
            // lbl_FrameRate
            // 
            resources.ApplyResources(this.lbl_FrameRate, "lbl_FrameRate");
            this.lbl_FrameRate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_FrameRate.Name = "lbl_FrameRate";
            // 
            // lbl_FrameRate_Ttl
            // 
            resources.ApplyResources(this.lbl_FrameRate_Ttl, "lbl_FrameRate_Ttl");
            this.lbl_FrameRate_Ttl.Name = "lbl_FrameRate_Ttl";
            // 
            // lbl_FrameSize
            // 
            resources.ApplyResources(this.lbl_FrameSize, "lbl_FrameSize");
            this.lbl_FrameSize.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_FrameSize.Name = "lbl_FrameSize";
            // 
            // lbl_Fps
            // 
            resources.ApplyResources(this.lbl_Fps, "lbl_Fps");
            this.lbl_Fps.Name = "lbl_Fps";
            // 
            // lbl_FrameSize_Ttl
            // 
            resources.ApplyResources(this.lbl_FrameSize_Ttl, "lbl_FrameSize_Ttl");
            this.lbl_FrameSize_Ttl.Name = "lbl_FrameSize_Ttl";
            // 
            // lbl_CameraDevice
            // 
            resources.ApplyResources(this.lbl_CameraDevice, "lbl_CameraDevice");
            this.lbl_CameraDevice.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_CameraDevice.Name = "lbl_CameraDevice";
            // 
            // chk_ConnectAtStartup
            // 
            resources.ApplyResources(this.chk_ConnectAtStartup, "chk_ConnectAtStartup");
            this.chk_ConnectAtStartup.Name = "chk_ConnectAtStartup";
            this.chk_ConnectAtStartup.UseVisualStyleBackColor = true;
            // 
            // btn_DfltCamRef
            // 
            resources.ApplyResources(this.btn_DfltCamRef, "btn_DfltCamRef");
            this.btn_DfltCamRef.Name = "btn_DfltCamRef";
            this.btn_DfltCamRef.UseVisualStyleBackColor = true;
            this.btn_DfltCamRef.Click += new System.EventHandler(this.btn_DfltCamRef_Click);
            // 
            // grp_InpAudio
            // 
            resources.ApplyResources(this.grp_InpAudio, "grp_InpAudio");
            this.grp_InpAudio.Controls.Add(this.chk_AudioInp);
            this.grp_InpAudio.Controls.Add(this.lbl_AudioSampleRate);
            this.grp_InpAudio.Controls.Add(this.lbl_AudioInp);
            this.grp_InpAudio.Controls.Add(this.lbl_AudioInp_Ttl);
            this.grp_InpAudio.Controls.Add(this.lbl_AudioSampleRate_Ttl);
            this.grp_InpAudio.Controls.Add(this.lbl_Hz);
            this.grp_InpAudio.Name = "grp_InpAudio";
            this.grp_InpAudio.TabStop = false;
            // 
            // chk_AudioInp
            // 
            resources.ApplyResources(this.chk_AudioInp, "chk_AudioInp");
            this.chk_AudioInp.Name = "chk_AudioInp";
            this.chk_AudioInp.UseVisualStyleBackColor = true;
            // 
            // lbl_AudioSampleRate
            // 
            resources.ApplyResources(this.lbl_AudioSampleRate, "lbl_AudioSampleRate");
            this.lbl_AudioSampleRate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_AudioSampleRate.Name = "lbl_AudioSampleRate";
            // 
            // lbl_AudioInp
            // 
            resources.ApplyResources(this.lbl_AudioInp, "lbl_AudioInp");
            this.lbl_AudioInp.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lbl_AudioInp.Name = "lbl_AudioInp";
            // 
            // lbl_AudioInp_Ttl
            // 
            resources.ApplyResources(this.lbl_AudioInp_Ttl, "lbl_AudioInp_Ttl");
            this.lbl_AudioInp_Ttl.Name = "lbl_AudioInp_Ttl";
            // 
            // lbl_AudioSampleRate_Ttl
            // 
            resources.ApplyResources(this.lbl_AudioSampleRate_Ttl, "lbl_AudioSampleRate_Ttl");
            this.lbl_AudioSampleRate_Ttl.Name = "lbl_AudioSampleRate_Ttl";
            // 
            // lbl_Hz
            // 
            resources.ApplyResources(this.lbl_Hz, "lbl_Hz");
            this.lbl_Hz.Name = "lbl_Hz";
            // 
            // FormOption
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grp_DefaultCam);
            this.Controls.Add(this.grp_OutAudio);
            this.Controls.Add(this.grp_Server);
            this.Controls.Add(this.grp_File);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Apply);
            this.Name = "FormOption";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOption_FormClosing);
            this.Load += new System.EventHandler(this.FormOption_Load);
            this.grp_Server.ResumeLayout(false);
            this.grp_Server.PerformLayout();
            this.grp_File.ResumeLayout(false);
            this.grp_File.PerformLayout();
            this.grp_OutAudio.ResumeLayout(false);
            this.grp_DefaultCam.ResumeLayout(false);
            this.grp_Camera.ResumeLayout(false);
            this.grp_InpAudio.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grp_Server;
        private System.Windows.Forms.TextBox txt_Port;
        private System.Windows.Forms.Label lbl_Port;
        private System.Windows.Forms.GroupBox grp_File;
        private System.Windows.Forms.TextBox txt_VideoFile;
        private System.Windows.Forms.Label lbl_SnapshotFileExt;
        private System.Windows.Forms.Label lbl_VideoFileExt;
        private System.Windows.Forms.TextBox txt_SnapshotFile;
        private System.Windows.Forms.Label lbl_VideoFile;
        private System.Windows.Forms.Label lbl_SnapshotFile;
        private System.Windows.Forms.TextBox txt_SnapshotDir;
        private System.Windows.Forms.Label lbl_SnapshotDir;
        private System.Windows.Forms.TextBox txt_VideoDir;
        private System.Windows.Forms.Button btn_SnapshotDirRef;
        private System.Windows.Forms.Label lbl_VideoDir;
        private System.Windows.Forms.Button btn_VideoDirRef;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.Button btn_Apply;
        private System.Windows.Forms.Label lbl_SoundDevices;
        private System.Windows.Forms.GroupBox grp_OutAudio;
        private System.Windows.Forms.ComboBox cmb_AudioDev;
        private System.Windows.Forms.Label lbl_FrameCount;
        private System.Windows.Forms.TextBox txt_FrameCount;
        private System.Windows.Forms.Label lbl_MaxRecFrame;
        private System.Windows.Forms.Label lbl_FrameCountNote;
        private System.Windows.Forms.CheckBox chk_MergeAudioToVideo;
        private System.Windows.Forms.Label lbl_MergeAudioToVideo;
        private System.Windows.Forms.Label lbl_MergeAudioNote;
        private System.Windows.Forms.GroupBox grp_DefaultCam;
        private System.Windows.Forms.Label lbl_AudioSampleRate;
        private System.Windows.Forms.Label lbl_AudioInp;
        private System.Windows.Forms.Label lbl_FrameRate;
        private System.Windows.Forms.Label lbl_FrameSize;
        private System.Windows.Forms.Label lbl_CameraDevice;
        private System.Windows.Forms.Label lbl_AudioInp_Ttl;
        private System.Windows.Forms.Label lbl_FrameSize_Ttl;
        private System.Windows.Forms.Label lbl_AudioSampleRate_Ttl;
        private System.Windows.Forms.Label lbl_FrameRate_Ttl;
        private System.Windows.Forms.Label lbl_Camera_Ttl;
        private System.Windows.Forms.Label lbl_Hz;
        private System.Windows.Forms.Label lbl_Fps;
        private System.Windows.Forms.Button btn_DfltCamRef;
        private System.Windows.Forms.CheckBox chk_ConnectAtStartup;
        private System.Windows.Forms.CheckBox chk_StartServerAtStartup;
        private System.Windows.Forms.CheckBox chk_AudioInp;
        private System.Windows.Forms.GroupBox grp_Camera;
        private System.Windows.Forms.GroupBox grp_InpAudio;
        private System.Windows.Forms.CheckBox chk_CallResposeShow;
        private System.Windows.Forms.CheckBox chk_DownOnlyEnable;
        private System.Windows.Forms.ComboBox combo_RingTone;
        private System.Windows.Forms.Label lbl_RingTone;
    }
}
