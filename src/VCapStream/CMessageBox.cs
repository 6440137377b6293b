using System.Windows.Forms;

namespace VCapStream
{
	/// <summary>
	/// Shows a message modally in a FormRingMsg with an OK button.
	/// </summary>
	public static class CMessageBox
	{
		public static DialogResult Show(Form owner, string msg)
		{
			using (FormRingMsg frm = new FormRingMsg(owner, msg, Application.ProductName)) {
				return frm.ShowDialog(owner);
			}
		}
	}
}
