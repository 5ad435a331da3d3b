namespace President.Networking
{
	/// <summary>
	/// Someone joined the room.
	/// </summary>
	public abstract class JoinMsg : Msg
	{
	}
}
