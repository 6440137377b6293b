/*
 * Error codes numbered from ERR_NONE at zero; ERR_NUM, six, counts them.
 */
namespace TcpClientServer
{
    internal enum ErrCode
	{
		ERR_NONE = 0,
		ERR_MEM_ALLOC,
		ERR_OPEN,
		ERR_RECV_START,
		ERR_LISTEN_START,
		ERR_SEND_MSG,

		ERR_NUM,
	};
}
