namespace VStream
{
	/// <summary>
	/// A connected client of VStreamServer; status is 0 until its request is answered, then 1.
	/// </summary>
	public struct stClientInfo
	{
		public int id;
		public string addr;
		public int port;
		public int status;
	}
}
