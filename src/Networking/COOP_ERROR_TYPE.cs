
/*
 * Single-member enum, so CONNECT_FAILED at 0 is also its default value.
 */
namespace President.Networking
{
	public enum COOP_ERROR_TYPE
	{
		CONNECT_FAILED,
	}
}
