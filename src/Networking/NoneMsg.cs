/*
 * An empty Msg subclass tagged with MsgType.NONE through the SubClass attribute; it adds no
 * fields.
 */
namespace President.Networking
{
	[SubClass(MsgType.NONE)]
	public class NoneMsg : Msg
	{
	}
}
