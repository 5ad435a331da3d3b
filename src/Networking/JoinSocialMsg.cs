namespace President.Networking
{
	/// <summary>
	/// A visitor came to the city.
	/// </summary>
	[SubClass(MsgType.MESSAGE_JOIN_SOCIAL)]
	public class JoinSocialMsg : JoinMsg
	{
	}
}
