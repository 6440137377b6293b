namespace VCapStream
{
	/// <summary>
	/// The options that FormOption edits and the main window keeps in the ini file.
	/// </summary>
	public struct stOptions
	{
		public string sVideoDir;
		public string sVideoFname;
		public bool bMergeAudio;
		public long lRecFrameCount;
		public string sSnapDir;
		public string sSnapFname;
		public int nListenPort;
		public bool bStartServerAtStartup;
		public bool bShowCallResponse;
		public bool bDownOnlyConnect;
		public int nRingTone;
		public string sAudioOutDev;
		public string sDfltCamName;
		public int nDfltFrameWidth;
		public int nDfltFrameHeight;
		public int nDfltFrameRate;
		public bool bDfltAudioInpEnable;
		public string sDfltAudioInpName;
		public int nDfltAudioSampleRate;
		public bool bConnectAtStartup;
	}
}
