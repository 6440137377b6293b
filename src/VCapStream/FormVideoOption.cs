/*
 * Lets the user pick a capture frame size and frame rate for a given video device. The caller
 * stores the current options with SetData before showing the form. Load lists the device's
 * capabilities and selects the stored size or the first one, and SetFrameRateList fills the rate
 * list for that size. Size and rate changes go into m_Options at once, Apply writes them again
 * together with the capability index, and GetData copies the result out. Choosing a size also sets
 * the device's VideoResolution, so the device is changed even if the dialog is cancelled.
 */
namespace VCapStream
{
	using System;
	using System.Text;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.ComponentModel;
	using System.Windows.Forms;

	using Accord.Video;
	using Accord.Video.DirectShow;
	using Accord.Video.FFMPEG;
	
	public class FormVideoOption : System.Windows.Forms.Form
	{
		public stVideoOpt	m_Options;

		private System.Windows.Forms.Button btn_Cancel;
		private System.Windows.Forms.Button btn_Apply;
		private System.Windows.Forms.GroupBox grp_Video;
		private System.Windows.Forms.ComboBox cmb_FrameRate;
		private System.Windows.Forms.ComboBox cmb_FrameSize;
		private System.Windows.Forms.Label lbl_FrameRateUnit;
		private System.Windows.Forms.Label lbl_FrameRate;
		private System.Windows.Forms.Label lbl_FrameSize;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		VideoCaptureDevice		m_VideoDev = null;
		/// <summary>
		/// Filled in Load; index i in the size combo matches entry i here.
		/// </summary>
		VideoCapabilities[]		m_VideoCap = null;

		public FormVideoOption( ref VideoCaptureDevice dev )
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();

			m_VideoDev = dev;
		}

		public void SetData( stVideoOpt opt )
		{
			m_Options = opt;
		}

		public void GetData( ref stVideoOpt opt )
		{
			opt = m_Options;
		}

		/// <summary>
		/// The rate list holds every whole rate from 5 up to the capability's maximum, so entry i
		/// means i + 5 fps; e.g. a maximum of 30 gives 26 entries, 5 to 30. A stored rate found in
		/// the list is selected; otherwise the capability's average rate is. A result below 5
		/// becomes 5 at index 0, and a negative idx only clears the list.
		/// </summary>
		private void SetFrameRateList( int idx )
		{
			int		m_len;
			int		i;
			int		def;
			int		val;
			int		chkID;

			cmb_FrameRate.Items.Clear();
			if ( idx < 0 )
				return;

			m_VideoDev.VideoResolution = m_VideoCap[idx];
			def	= m_VideoDev.VideoResolution.AverageFrameRate;
			chkID = -1;
			m_len = m_VideoDev.VideoResolution.MaximumFrameRate - 5;
			for( i = 0; i <= m_len; i++ ) {
				val = i + 5;
				cmb_FrameRate.Items.Add( val.ToString() );
				if ( val == m_Options.nFrameRate ) {
					chkID = i;
					def = val;
				}
			}

			m_Options.nFrameRate = def;
			if ( m_Options.nFrameRate < 5 ) {
				m_Options.nFrameRate = 5;
				chkID = 0;
				def = chkID + 5;
			}
			if ( chkID >= 0 ) {
				cmb_FrameRate.SelectedIndex = chkID;
			} else {
				cmb_FrameRate.SelectedIndex = def - 5;
			}
		}

		private void FormVideoOption_Load(object sender, System.EventArgs e)
		{
			int		i;
			int		defIdx;

			if ( m_VideoDev == null )
				return;

			m_VideoCap = m_VideoDev.VideoCapabilities;
			cmb_FrameSize.Items.Clear();
			defIdx = -1;
			i = 0;
			foreach( VideoCapabilities capa in m_VideoCap )
			{
				cmb_FrameSize.Items.Add( string.Format( "{0} x {1}", capa.FrameSize.Width, capa.FrameSize.Height ) );
				if ( m_Options.nFrameWidth == capa.FrameSize.Width && m_Options.nFrameHeight == capa.FrameSize.Height ) {
					defIdx = i;
				}
				i++;
			}

			// Setting SelectedIndex raises cmb_FrameSize_SelectedIndexChanged, which stores that
			// size and builds the rate list; the call below then builds it once more.
			if ( defIdx < 0 ) {
				cmb_FrameSize.SelectedIndex = 0;
			} else {
				cmb_FrameSize.SelectedIndex = defIdx;
				m_Options.nFrameWidth = m_VideoCap[defIdx].FrameSize.Width;
				m_Options.nFrameHeight = m_VideoCap[defIdx].FrameSize.Height;
			}

			SetFrameRateList( cmb_FrameSize.SelectedIndex );
		}

		private void btn_Apply_Click(object sender, System.EventArgs e)
		{
			int	frmSel;

			frmSel = cmb_FrameSize.SelectedIndex;
			m_Options.nVideoCapaIdx = frmSel;
			// With a null device there is no list, and the given size is kept.
			if ( m_VideoCap != null ) {
				m_Options.nFrameWidth = m_VideoCap[frmSel].FrameSize.Width;
				m_Options.nFrameHeight = m_VideoCap[frmSel].FrameSize.Height;
			}

			frmSel = cmb_FrameRate.SelectedIndex;
			// Uses the same index-to-rate rule as SetFrameRateList: index 10 gives 15 fps.
			m_Options.nFrameRate = cmb_FrameRate.SelectedIndex + 5;

			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void btn_Cancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void cmb_FrameSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int	frmSel;

			frmSel = cmb_FrameSize.SelectedIndex;
			m_Options.nFrameWidth = m_VideoCap[frmSel].FrameSize.Width;
			m_Options.nFrameHeight = m_VideoCap[frmSel].FrameSize.Height;
			SetFrameRateList( frmSel );
		}

		private void cmb_FrameRate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			m_Options.nFrameRate = cmb_FrameRate.SelectedIndex + 5;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVideoOption));
			this.btn_Cancel = new System.Windows.Forms.Button();
			this.btn_Apply = new System.Windows.Forms.Button();
			this.grp_Video = new System.Windows.Forms.GroupBox();
			this.cmb_FrameRate = new System.Windows.Forms.ComboBox();
			this.cmb_FrameSize = new System.Windows.Forms.ComboBox();
			this.lbl_FrameRateUnit = new System.Windows.Forms.Label();
			this.lbl_FrameRate = new System.Windows.Forms.Label();
			this.lbl_FrameSize = new System.Windows.Forms.Label();
			this.grp_Video.SuspendLayout();
			this.SuspendLayout();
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
			// grp_Video
			// 
			resources.ApplyResources(this.grp_Video, "grp_Video");
			this.grp_Video.Controls.Add(this.cmb_FrameRate);
			this.grp_Video.Controls.Add(this.cmb_FrameSize);
			this.grp_Video.Controls.Add(this.lbl_FrameRateUnit);
			this.grp_Video.Controls.Add(this.lbl_FrameRate);
			this.grp_Video.Controls.Add(this.lbl_FrameSize);
			this.grp_Video.Name = "grp_Video";
			this.grp_Video.TabStop = false;
			// 
			// cmb_FrameRate
			// 
			resources.ApplyResources(this.cmb_FrameRate, "cmb_FrameRate");
			this.cmb_FrameRate.FormattingEnabled = true;
			this.cmb_FrameRate.Items.AddRange(new object[] {
            resources.GetString("cmb_FrameRate.Items"),
            resources.GetString("cmb_FrameRate.Items1"),
            resources.GetString("cmb_FrameRate.Items2"),
            resources.GetString("cmb_FrameRate.Items3"),
            resources.GetString("cmb_FrameRate.Items4"),
            resources.GetString("cmb_FrameRate.Items5"),
            resources.GetString("cmb_FrameRate.Items6"),
            resources.GetString("cmb_FrameRate.Items7"),
            resources.GetString("cmb_FrameRate.Items8"),
            resources.GetString("cmb_FrameRate.Items9"),
            resources.GetString("cmb_FrameRate.Items10"),
            resources.GetString("cmb_FrameRate.Items11"),
            resources.GetString("cmb_FrameRate.Items12"),
            resources.GetString("cmb_FrameRate.Items13"),
            resources.GetString("cmb_FrameRate.Items14"),
            resources.GetString("cmb_FrameRate.Items15"),
            resources.GetString("cmb_FrameRate.Items16"),
            resources.GetString("cmb_FrameRate.Items17"),
            resources.GetString("cmb_FrameRate.Items18"),
            resources.GetString("cmb_FrameRate.Items19"),
            resources.GetString("cmb_FrameRate.Items20"),
            resources.GetString("cmb_FrameRate.Items21"),
            resources.GetString("cmb_FrameRate.Items22"),
            resources.GetString("cmb_FrameRate.Items23"),
            resources.GetString("cmb_FrameRate.Items24"),
            resources.GetString("cmb_FrameRate.Items25"),
            resources.GetString("cmb_FrameRate.Items26"),
            resources.GetString("cmb_FrameRate.Items27"),
            resources.GetString("cmb_FrameRate.Items28"),
            resources.GetString("cmb_FrameRate.Items29")});
			this.cmb_FrameRate.Name = "cmb_FrameRate";
			this.cmb_FrameRate.SelectedIndexChanged += new System.EventHandler(this.cmb_FrameRate_SelectedIndexChanged);
			// 
			// cmb_FrameSize
			// 
			resources.ApplyResources(this.cmb_FrameSize, "cmb_FrameSize");
			this.cmb_FrameSize.FormattingEnabled = true;
			this.cmb_FrameSize.Name = "cmb_FrameSize";
			this.cmb_FrameSize.SelectedIndexChanged += new System.EventHandler(this.cmb_FrameSize_SelectedIndexChanged);
			// 
			// lbl_FrameRateUnit
			// 
			resources.ApplyResources(this.lbl_FrameRateUnit, "lbl_FrameRateUnit");
			this.lbl_FrameRateUnit.Name = "lbl_FrameRateUnit";
			// 
			// lbl_FrameRate
			// 
			resources.ApplyResources(this.lbl_FrameRate, "lbl_FrameRate");
			this.lbl_FrameRate.Name = "lbl_FrameRate";
			// 
			// lbl_FrameSize
			// 
			resources.ApplyResources(this.lbl_FrameSize, "lbl_FrameSize");
			this.lbl_FrameSize.Name = "lbl_FrameSize";
			// 
			// FormVideoOption
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btn_Cancel);
			this.Controls.Add(this.btn_Apply);
			this.Controls.Add(this.grp_Video);
			this.Name = "FormVideoOption";
			this.Load += new System.EventHandler(this.FormVideoOption_Load);
			this.grp_Video.ResumeLayout(false);
			this.ResumeLayout(false);

		}
			#endregion
		}
	}
