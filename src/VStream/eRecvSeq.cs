/*
 * Stages of receiving a stream, with separate stages for audio parts; RECV_SEQ_NUM is 13.
 */
namespace VStream
{
	public enum eRecvSeq
	{
		RECV_SEQ_NONE = 0,
		RECV_SEQ_CONTENT,
		RECV_SEQ_BOUNDARY,
		RECV_SEQ_TYPE,
		RECV_SEQ_AUDIO_TYPE,
		RECV_SEQ_LENGTH,
		RECV_SEQ_AUDIO_LENGTH,
		RECV_SEQ_START,
		RECV_SEQ_AUDIO_START,
		RECV_SEQ_IMAGE,
		RECV_SEQ_SOUND,
		RECV_SEQ_END,
		RECV_SEQ_AUDIO_END,

		RECV_SEQ_NUM,
	}
}
