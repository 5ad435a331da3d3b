namespace President.Networking
{
	/// <summary>
	/// A message addressed to this user alone.
	/// </summary>
	[SubClass(MsgType.USER)]
	public class UserMsg : Msg
	{
	}
}
