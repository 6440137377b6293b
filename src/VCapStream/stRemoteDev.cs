namespace VCapStream
{
	/// <summary>
	/// A remote server: where it is and, once connected, what it sends.
	/// </summary>
	public struct stRemoteDev
	{
		public bool bConnected;
		public string sHostName;
		public int nPortNo;
		public int nFrameWidth;
		public int nFrameHeight;
		public int nFrameRate;
		public bool bAudioInpEnable;
		public int nAudioSampleRate;
	}
}
