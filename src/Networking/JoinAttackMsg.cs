namespace President.Networking
{
	/// <summary>
	/// An attacker came to the city.
	/// </summary>
	[SubClass(MsgType.MESSAGE_JOIN_ATTACK)]
	public class JoinAttackMsg : JoinMsg
	{
	}
}
