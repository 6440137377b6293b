namespace VCapStream
{
	public static class CUtil
	{
		/// <summary>
		/// Block check character: the XOR of the first len bytes.
		/// </summary>
		public static byte CalcBcc(byte[] data, int len)
		{
			byte bcc = 0;
			for (int i = 0; i < len; i++) {
				bcc ^= data[i];
			}
			return bcc;
		}
	}
}
