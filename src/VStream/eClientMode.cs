/*
 * Client modes: none, get or call; MODE_NUM equals three, the count.
 */
namespace VStream
{
	public enum eClientMode
	{
		MODE_NONE = 0,
		MODE_GET,
		MODE_CALL,

		MODE_NUM,
	}
}
