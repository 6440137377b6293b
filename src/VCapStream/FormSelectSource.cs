/*
 * Lets the user choose between a local source and a server source with two radio buttons. The
 * caller passes the current choice with SetData, shows the form, and reads the result with
 * GetData. m_bInited stays false until Load, so a SetData call made before then only stores the
 * value, and Load applies it to the radio buttons.
 */
namespace VCapStream
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class FormSelectSource : System.Windows.Forms.Form
	{
		public eDevice	m_eSource;
		public bool		m_bInited;

		private System.Windows.Forms.GroupBox grp_DispDevice;
		private System.Windows.Forms.RadioButton radio_SourceRemote;
		private System.Windows.Forms.RadioButton radio_SourceLocal;
		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.Button btn_Apply;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public eDevice GetData()
		{
			return m_eSource;
		}

		public void SetData( eDevice src )
		{
			m_eSource = src;
			if ( m_bInited ) {
				// Any value other than DEV_LOCAL checks the remote button.
				if ( m_eSource == eDevice.DEV_LOCAL ) {
					radio_SourceLocal.Checked = true;
					radio_SourceRemote.Checked = false;
				} else {
					radio_SourceLocal.Checked = false;
					radio_SourceRemote.Checked = true;
				}
			}
			
		}

		public FormSelectSource()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			m_eSource = eDevice.DEV_LOCAL;
			m_bInited = false;

			InitializeComponent();
		}

		private void FormSelectSource_Load(object sender, System.EventArgs e)
		{
			m_bInited = true;

			SetData( m_eSource );
		}

		private void btn_Apply_Click(object sender, System.EventArgs e)
		{
			// Apply reads the radio state again and maps anything that is not local to DEV_SERVER.
			if ( radio_SourceLocal.Checked ) {
				m_eSource = eDevice.DEV_LOCAL;
			} else {
				m_eSource = eDevice.DEV_SERVER;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Both CheckedChanged handlers write m_eSource as soon as a button is checked, so it holds
		/// the latest pick even if the form is then cancelled. Each also unchecks the other button
		/// so that exactly one stays selected.
		/// </summary>
		private void radio_SourceLocal_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( radio_SourceLocal.Checked )
			{
				m_eSource = eDevice.DEV_LOCAL;
				radio_SourceRemote.Checked = false;
			}
		}

		private void radio_SourceRemote_CheckedChanged(object sender, System.EventArgs e)
		{
			if ( radio_SourceRemote.Checked )
			{
				m_eSource = eDevice.DEV_SERVER;
				radio_SourceLocal.Checked = false;
			}
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSelectSource));
			this.grp_DispDevice = new System.Windows.Forms.GroupBox();
			this.radio_SourceRemote = new System.Windows.Forms.RadioButton();
			this.radio_SourceLocal = new System.Windows.Forms.RadioButton();
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.btn_Apply = new System.Windows.Forms.Button();
			this.grp_DispDevice.SuspendLayout();
			this.SuspendLayout();
			// 
			// grp_DispDevice
			// 
			resources.ApplyResources(this.grp_DispDevice, "grp_DispDevice");
			this.grp_DispDevice.Controls.Add(this.radio_SourceRemote);
			this.grp_DispDevice.Controls.Add(this.radio_SourceLocal);
			this.grp_DispDevice.Name = "grp_DispDevice";
			this.grp_DispDevice.TabStop = false;
			// 
			// radio_SourceRemote
			// 
			resources.ApplyResources(this.radio_SourceRemote, "radio_SourceRemote");
			this.radio_SourceRemote.Name = "radio_SourceRemote";
			this.radio_SourceRemote.TabStop = true;
			this.radio_SourceRemote.UseVisualStyleBackColor = true;
			this.radio_SourceRemote.CheckedChanged += new System.EventHandler(this.radio_SourceRemote_CheckedChanged);
			// 
			// radio_SourceLocal
			// 
			resources.ApplyResources(this.radio_SourceLocal, "radio_SourceLocal");
			this.radio_SourceLocal.Name = "radio_SourceLocal";
			this.radio_SourceLocal.TabStop = true;
			this.radio_SourceLocal.UseVisualStyleBackColor = true;
			this.radio_SourceLocal.CheckedChanged += new System.EventHandler(this.radio_SourceLocal_CheckedChanged);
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
			// FormSelectSource
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Apply);
			this.Controls.Add(this.grp_DispDevice);
			this.Name = "FormSelectSource";
			this.Load += new System.EventHandler(this.FormSelectSource_Load);
			this.grp_DispDevice.ResumeLayout(false);
			this.ResumeLayout(false);

		}

			#endregion
		}
}
