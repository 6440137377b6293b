namespace VCapStream
{
	/// <summary>
	/// One row of the server list.
	/// </summary>
	public struct stHosts
	{
		public string sHost;
		public int nPort;
		public string sNote;

		public stHosts(string host, int port, string note)
		{
			sHost = host;
			nPort = port;
			sNote = note;
		}

		public stHosts(stHosts src)
			: this(src.sHost, src.nPort, src.sNote)
		{
		}
	}
}
