/*
 * Shows a message window with a caller-chosen title, text, button set and ring tone. Each
 * constructor chains down to the parameterless one, which sets the defaults, and then overwrites
 * one more field. On Load the form measures the message and widens itself to fit. It relabels and
 * right-aligns the buttons for the chosen MessageBoxButtons value and then builds a CRingTone from
 * the stored tone. FormClosing disposes that tone. Each of the three button handlers combines its
 * position with the button set to choose a DialogResult, then closes the form.
 */
namespace VCapStream
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Printing;

	using NAudio;
	using NAudio.Wave;

	using Accord;
	using Accord.Video;
	using Accord.Video.DirectShow;
	using Accord.Video.FFMPEG;

	public class FormRingMsg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Decides which buttons show and which DialogResult each one gives; the default is OK.
		/// </summary>
		System.Windows.Forms.MessageBoxButtons	m_BtnType;
		string		m_Title;
		string		m_Message;
		eRingTone	m_RingType;
		/// <summary>
		/// Created in Load, then disposed and set back to null in FormClosing, so it is null before
		/// Load and after closing.
		/// </summary>
		CRingTone	m_RingTone;
		
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Label lbl_Message;
		private System.Windows.Forms.Button button3;
		/// <summary>
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FormRingMsg()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();
			
			// ParentForm is read before any owner is known; the overloads that take a Form assign
			// Owner again after this constructor has run.
			this.Owner = this.ParentForm;
			m_RingTone = null;
			m_BtnType = MessageBoxButtons.OK;
			m_Title = "Message";
			m_Message = "";
			m_RingType = eRingTone.RingToneNone;
		}

        public FormRingMsg( string msg )
			: this()
		{
			m_Message = msg;
		}

		public FormRingMsg( Form owner, string msg )
			: this( msg )
		{
			this.Owner = owner;
		}

		public FormRingMsg( string msg, string title )
			: this( msg )
		{
			m_Title = title;
		}

		public FormRingMsg( Form owner, string msg, string title )
			: this( owner, msg )
		{
			m_Title = title;
		}

		public FormRingMsg( string msg, string title, MessageBoxButtons btn )
			: this( msg, title )
		{
			m_BtnType = btn;
		}

		public FormRingMsg( Form owner, string msg, string title, MessageBoxButtons btn )
			: this( owner, msg, title )
		{
			m_BtnType = btn;
		}

		public FormRingMsg( string msg, string title, MessageBoxButtons btn, eRingTone tone )
			: this( msg, title, btn )
		{
			m_RingType = tone;
		}

		public FormRingMsg( Form owner, string msg, string title, MessageBoxButtons btn, eRingTone tone )
			: this( owner, msg, title, btn )
		{
			m_RingType = tone;
		}

		private void FormRingMsg_Load(object sender, System.EventArgs e)
		{
			// The text is measured with the form's font before the label receives it, and the
			// result is scaled by 1.5 below to leave slack.
			SizeF		size = TextRenderer.MeasureText( m_Message, this.Font );		
			float		fWidth = this.Width;
			// Distance from the label's right edge to the form's outer edge; Width includes the
			// window frame, so this is wider than the client-area gap.
			float		fSpace = fWidth - lbl_Message.Right;
			Size		szSize = this.ClientSize;
			// Margin kept to the right of the buttons, 1.5 times that distance; e.g. a 31-pixel
			// distance gives 46.
			int			nBtnSpace = (int)(fSpace * 1.5);
			// Spacing between neighbouring buttons, taken from the designer layout and reused for
			// every button set.
			int			nBtnGap = button2.Left - button1.Right;
			int			nMinWidth;
			int			nMsgWidth;
			int			nFormWidth;

			// Smallest width that still fits the three designer-placed buttons plus a margin on
			// each side; e.g. buttons spanning 213 to 432 with a margin of 46 give 219 + 92 = 311.
			nMinWidth = button3.Right - button1.Left + (int)(nBtnSpace * 2);
			
			this.Text = m_Title;
			lbl_Message.Text = m_Message;			

			// e.g. a 200-pixel message gives a 300-pixel label, and with the label at 12 and a
			// margin of 46 the form width is 358, which is above the 311 minimum.
			nMsgWidth = (int)(size.Width * 1.5);
			nFormWidth = lbl_Message.Left + nMsgWidth + nBtnSpace;
			
			if( nFormWidth < nMinWidth )
				nFormWidth = nMinWidth;

			// The label is widened but not moved, so it keeps its designer left edge and its text
			// stays centered in the wider box.
			this.Width = nFormWidth;
			lbl_Message.Width = nMsgWidth;

			// Buttons are placed from nFormWidth leftward: the last visible button ends nBtnSpace
			// from the edge, and each earlier one sits nBtnGap before the next. Hidden buttons
			// keep their designer positions, and a value not listed here leaves the designer texts
			// and places unchanged.
			switch ( m_BtnType )
			{
				case MessageBoxButtons.OK:
					button1.Text = "OK";
					button2.Visible = false;
					button3.Visible = false;
					button1.Left = nFormWidth - (nBtnSpace + button1.Width);
					break;
				case MessageBoxButtons.OKCancel:
					button1.Text = "OK";
					button2.Text = "Cancel";
					button3.Visible = false;
					button1.Left = nFormWidth - (nBtnSpace + button2.Width + nBtnGap + button1.Width);
					button2.Left = nFormWidth - (nBtnSpace + button2.Width);
					break;
				case MessageBoxButtons.YesNo:
					button1.Text = "Yes";
					button2.Text = "No";
					button3.Visible = false;
					button1.Left = nFormWidth - (nBtnSpace + button2.Width + nBtnGap + button1.Width);
					button2.Left = nFormWidth - (nBtnSpace + button2.Width);
					break;
				case MessageBoxButtons.YesNoCancel:
					button1.Text = "Yes";
					button2.Text = "No";
					button3.Text = "Cancel";
					button1.Left = nFormWidth - (nBtnSpace + button3.Width + nBtnGap + button2.Width + nBtnGap + button1.Width);
					button2.Left = nFormWidth - (nBtnSpace + button3.Width + nBtnGap + button2.Width);
					button3.Left = nFormWidth - (nBtnSpace + button3.Width);
					break;
				case MessageBoxButtons.RetryCancel:
					button1.Text = "Retry";
					button2.Text = "Cancel";
					button3.Visible = false;
					button1.Left = nFormWidth - (nBtnSpace + button2.Width + nBtnGap + button1.Width);
					button2.Left = nFormWidth - (nBtnSpace + button2.Width);
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					button1.Text = "Abort";
					button2.Text = "Retry";
					button3.Text = "Ignore";
					button1.Left = nFormWidth - (nBtnSpace + button3.Width + nBtnGap + button2.Width + nBtnGap + button1.Width);
					button2.Left = nFormWidth - (nBtnSpace + button3.Width + nBtnGap + button2.Width);
					button3.Left = nFormWidth - (nBtnSpace + button3.Width);
					break;
			}

			// Built last, after the layout, from the tone the constructor stored; RingToneNone is
			// the default.
			m_RingTone = new CRingTone( m_RingType );
		}

		private void FormRingMsg_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The null check and reset stop a repeated FormClosing from disposing the tone twice;
			// the tone is released here, not in Dispose.
			if ( m_RingTone != null ) {
				m_RingTone.Dispose();
				m_RingTone = null;
			}
		}

		/// <summary>
		/// The left button gives the first answer of each set: OK, Yes, Retry or Abort. Any other
		/// value gives Cancel.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			switch ( m_BtnType )
			{
				case MessageBoxButtons.OK:
					this.DialogResult = DialogResult.OK;
					break;
				case MessageBoxButtons.OKCancel:
					this.DialogResult = DialogResult.OK;
					break;
				case MessageBoxButtons.YesNo:
					this.DialogResult = DialogResult.Yes;
					break;
				case MessageBoxButtons.YesNoCancel:
					this.DialogResult = DialogResult.Yes;
					break;
				case MessageBoxButtons.RetryCancel:
					this.DialogResult = DialogResult.Retry;
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					this.DialogResult = DialogResult.Abort;
					break;
				default:
					this.DialogResult = DialogResult.Cancel;
					break;
			}
			this.Close();
		}

		/// <summary>
		/// The middle button gives the second answer of the set. Under OK it is hidden, and OK and
		/// unlisted values both fall back to Cancel.
		/// </summary>
		private void button2_Click(object sender, System.EventArgs e)
		{
			switch ( m_BtnType )
			{
				case MessageBoxButtons.OKCancel:
					this.DialogResult = DialogResult.Cancel;
					break;
				case MessageBoxButtons.YesNo:
					this.DialogResult = DialogResult.No;
					break;
				case MessageBoxButtons.YesNoCancel:
					this.DialogResult = DialogResult.No;
					break;
				case MessageBoxButtons.RetryCancel:
					this.DialogResult = DialogResult.Cancel;
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					this.DialogResult = DialogResult.Retry;
					break;
				case MessageBoxButtons.OK:
				default:
					this.DialogResult = DialogResult.Cancel;
					break;
			}
			this.Close();
		}

		/// <summary>
		/// The right button is visible only for YesNoCancel and AbortRetryIgnore, where it gives
		/// Cancel or Ignore; every other set gives Cancel.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			switch ( m_BtnType )
			{
				case MessageBoxButtons.YesNoCancel:
					this.DialogResult = DialogResult.Cancel;
					break;
				case MessageBoxButtons.AbortRetryIgnore:
					this.DialogResult = DialogResult.Ignore;
					break;
				case MessageBoxButtons.OK:
				case MessageBoxButtons.OKCancel:
				case MessageBoxButtons.YesNo:
				case MessageBoxButtons.RetryCancel:
				default:
					this.DialogResult = DialogResult.Cancel;
					break;
			}
			this.Close();
		}

		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer components are released here; m_RingTone is handled in
			// FormClosing.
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
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.lbl_Message = new System.Windows.Forms.Label();
			this.button3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// button1
			// 
			this.button1.Location = new System.Drawing.Point(213, 73);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(69, 29);
			this.button1.TabIndex = 0;
			this.button1.Text = "Yes";
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(288, 73);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(69, 29);
			this.button2.TabIndex = 1;
			this.button2.Text = "No";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// lbl_Message
			// 
			this.lbl_Message.Location = new System.Drawing.Point(12, 18);
			this.lbl_Message.Name = "lbl_Message";
			this.lbl_Message.Size = new System.Drawing.Size(420, 37);
			this.lbl_Message.TabIndex = 2;
			this.lbl_Message.Text = "label1";
			this.lbl_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// button3
			// 
			this.button3.Location = new System.Drawing.Point(363, 73);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(69, 29);
			this.button3.TabIndex = 1;
			this.button3.Text = "Cancel";
			this.button3.UseVisualStyleBackColor = true;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// FormRingMsg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(447, 114);
			this.Controls.Add(this.lbl_Message);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Name = "FormRingMsg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "FormRingMsg";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormRingMsg_FormClosing);
			this.Load += new System.EventHandler(this.FormRingMsg_Load);
			this.ResumeLayout(false);

		}

			#endregion
		}
}
