using System.Windows.Forms;

namespace VCapStream
{
	/// <summary>
	/// A list view column: header text, width and alignment.
	/// </summary>
	public struct stLstCols
	{
		public string sHdr;
		public int nColW;
		public HorizontalAlignment eAlign;

		public stLstCols(string hdr, int width, HorizontalAlignment align)
		{
			sHdr = hdr;
			nColW = width;
			eAlign = align;
		}
	}
}
