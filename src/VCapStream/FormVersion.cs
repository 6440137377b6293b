namespace VCapStream
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Reflection;
	using System.Diagnostics;

	public class FormVersion : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbl_Version;
		private System.Windows.Forms.Label lbl_Copyright;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormVersion()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();
		}

		private void FormVersion_Load(object sender, System.EventArgs e)
		{
			Assembly	entryAssembly = Assembly.GetEntryAssembly();
			AssemblyCopyrightAttribute[] AssemblyCopyrights = (AssemblyCopyrightAttribute[])entryAssembly.GetCustomAttributes( typeof(AssemblyCopyrightAttribute), false );
			FileVersionInfo info = FileVersionInfo.GetVersionInfo( Assembly.GetExecutingAssembly().Location );
			string	strMsg;

			if ( info.ProductBuildPart > 0 )
			{
				strMsg = info.ProductName + " Ver." + info.ProductMajorPart.ToString() + "." + info.ProductMinorPart.ToString("00") + " (build " + info.ProductBuildPart.ToString("0000") + ")";
			}
			else
			{
				strMsg = info.ProductName + " Ver." + info.ProductMajorPart.ToString() + "." + info.ProductMinorPart.ToString("00") + " (beta " + info.ProductPrivatePart.ToString("0000") + ")";
			}

			this.Text = strMsg;
			lbl_Version.Text = strMsg;
			// The entry assembly must carry an AssemblyCopyright attribute. Without one the array
			// is empty and this index throws.
			lbl_Copyright.Text = AssemblyCopyrights[0].Copyright;

		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVersion));
			this.lbl_Version = new System.Windows.Forms.Label();
			this.lbl_Copyright = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lbl_Version
			// 
			resources.ApplyResources(this.lbl_Version, "lbl_Version");
			this.lbl_Version.Name = "lbl_Version";
			// 
			// lbl_Copyright
			// 
			resources.ApplyResources(this.lbl_Copyright, "lbl_Copyright");
			this.lbl_Copyright.Name = "lbl_Copyright";
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Image = global::VCapStream.Properties.Resources.VCapStreamImg;
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// FormVersion
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.lbl_Copyright);
			this.Controls.Add(this.lbl_Version);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormVersion";
			this.Load += new System.EventHandler(this.FormVersion_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}

			#endregion
		}
}
