/*
 * Shared constants and enums for the capture and streaming app: audio sample rates with a matching
 * index enum, window and frame limits, defaults for connection, audio, port and frame size,
 * language tags, output file names and folders, and the key and boundary strings. Each enum starts
 * at zero and ends with a *_NUM member whose value counts the entries before it, so
 * HOST_LIST_MODE_NUM is 2 and DEV_NUM is 5.
 */
namespace VCapStream {
	public static class CGlobal
	{
		/// <summary>
		/// The order of these rates matches eAudioSampleRateIdx, so index 0 is 8000 and index 10 is
		/// 48000.
		/// </summary>
		public const int AUDIO_SAMPLE_RATE_8K		= 8000;
		public const int AUDIO_SAMPLE_RATE_12K		= 12000;
		public const int AUDIO_SAMPLE_RATE_16K		= 16000;
		public const int AUDIO_SAMPLE_RATE_20K		= 20000;
		public const int AUDIO_SAMPLE_RATE_24K		= 24000;
		public const int AUDIO_SAMPLE_RATE_28K		= 28000;
		public const int AUDIO_SAMPLE_RATE_32K		= 32000;
		public const int AUDIO_SAMPLE_RATE_36K		= 36000;
		public const int AUDIO_SAMPLE_RATE_40K		= 40000;
		public const int AUDIO_SAMPLE_RATE_44K		= 44000;
		public const int AUDIO_SAMPLE_RATE_48K		= 48000;

		/// <summary>
		/// A trackbar message value built as WM_USER (0x0400) plus 26, giving 0x041A.
		/// </summary>
		public const int TBM_GETCHANNELRECT			= 0x0400+26;

		public const int MIN_WND_WIDTH				= 350;
		public const int MIN_WND_HEIGHT				= 300;

		public const int MAX_PITCH_COUNT			= 30;
		public const int MIN_FRAME_RATE				= 5;

		public const int CONNECT_TYPE_CAMERA		= 0;
		public const int CONNECT_TYPE_SERVER		= 1;

		/// <summary>
		/// By default the app connects to a camera (0) rather than a server (1).
		/// </summary>
		public const int DFLT_CONNECT_TYPE			= CONNECT_TYPE_CAMERA;

		public const int DFLT_AUDIO_FORMAT			= 16;
		public const int DFLT_AUDIO_CHANNEL			= 1;
		/// <summary>
		/// The default rate is the 16K constant, 16000, which is index 2 in eAudioSampleRateIdx.
		/// </summary>
		public const int DFLT_AUDIO_SAMPLE_RATE		= AUDIO_SAMPLE_RATE_16K;

		public const int DFLT_SERVER_PORT			= 8080;

		public const int DFLT_FRAME_WIDTH			= 640;
		public const int DFLT_FRAME_HEIGHT			= 480;
		public const int DFLT_FRAME_RATE			= 15;


		public const string STR_INPUT_LANG_JP		= "ja-JP";
		public const string STR_LANG_JP				= "ja";
		public const string STR_LANG_EN				= "en";

		public const string VIDEO_FILE_NAME			= "capture";
		public const string VIDEO_FILE_EXT			= "mp4";

		public const string SNAPSHOT_FILE_NAME		= "snapshot";
		public const string SNAPSHOT_FILE_EXT		= "jpg";

		public const string AUDIO_FILE_EXT			= "wav";

		/// <summary>
		/// A relative path, resolved against the process's current directory; snapshots go to this
		/// same folder.
		/// </summary>
		public const string VIDEO_DIR_PATH			= ".\\Data";

		public const string AUDIO_TMP_FILE_EXT		= "mp3";

		public const string SNAPSHOT_DIR_PATH		= ".\\Data";

		/// <summary>
		/// Each key ends with '=' so its value follows directly after the key text.
		/// </summary>
		public const string BOUNDARY_KEY			= "boundary=";
		public const string AUDIO_BOUNDARY_KEY		= "audio_boundary=";
		    
		public const string IMAGE_SIZE_KEY			= "image_size=";
		public const string FRAME_RATE_KEY			= "frame_rate=";
		public const string AUDIO_SAMPLE_RATE_KEY	= "audio_sample_rate=";

		/// <summary>
		/// Each delimiter is '--' followed by the boundary name, in the MIME multipart style.
		/// </summary>
		public const string BOUNDARY_STR			= "--boundary";
		public const string AUDIO_BOUNDARY_STR		= "--audio_boundary";
	};

	public enum HOST_LIST_MODE
	{
		HOST_LIST_MODE_SELECT = 0,
		HOST_LIST_MODE_EDIT,

		HOST_LIST_MODE_NUM,
	};

	/// <summary>
	/// Positions mirror the AUDIO_SAMPLE_RATE constants; AUDIO_SAMPLE_RATE_IDX_NUM is 11, the
	/// number of rates.
	/// </summary>
	public enum eAudioSampleRateIdx
	{
		AUDIO_SAMPLE_RATE_IDX_8K	= 0,
		AUDIO_SAMPLE_RATE_IDX_12K,
		AUDIO_SAMPLE_RATE_IDX_16K,
		AUDIO_SAMPLE_RATE_IDX_20K,
		AUDIO_SAMPLE_RATE_IDX_24K,
		AUDIO_SAMPLE_RATE_IDX_28K,
		AUDIO_SAMPLE_RATE_IDX_32K,
		AUDIO_SAMPLE_RATE_IDX_36K,
		AUDIO_SAMPLE_RATE_IDX_40K,
		AUDIO_SAMPLE_RATE_IDX_44K,
		AUDIO_SAMPLE_RATE_IDX_48K,

		AUDIO_SAMPLE_RATE_IDX_NUM,
	};

	public enum eDevice
	{
		DEV_NONE = 0,
		DEV_LOCAL,
		DEV_SERVER,
		DEV_CLIENT,
		DEV_FILE,

		DEV_NUM,
	};

	public enum eRingTone
	{
		RingToneNone = 0,		//0:なし
		RingTonePeePee,			//1:ぴーぴー
		RingTonePeePoo,			//2:ぴーぷー
		RingTonePiPo,			//3:ぴぽぱぽ
		RingTonePiroPiro,		//4:ぴろぴろ

		RingToneNum,
	};
}
