namespace President.Networking
{
	/// <summary>
	/// The multiplayer room changed.
	/// </summary>
	[SubClass(MsgType.MULTI_ROOM)]
	public class MultiRoomMsg : Msg
	{
	}
}
