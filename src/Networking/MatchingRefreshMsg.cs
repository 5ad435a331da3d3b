namespace President.Networking
{
	/// <summary>
	/// The matching room changed; the client reads it again.
	/// </summary>
	[SubClass(MsgType.REFRESH)]
	public class MatchingRefreshMsg : Msg
	{
	}
}
