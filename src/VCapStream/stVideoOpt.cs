namespace VCapStream
{
	/// <summary>
	/// The camera mode chosen in FormVideoOption; nVideoCapaIdx indexes the device's capability list.
	/// </summary>
	public struct stVideoOpt
	{
		public int nVideoCapaIdx;
		public int nFrameWidth;
		public int nFrameHeight;
		public int nFrameRate;
	}
}
