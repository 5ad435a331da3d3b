namespace President.Networking
{
	/// <summary>
	/// A user left the multiplayer room.
	/// </summary>
	[SubClass(MsgType.MULTI_LEAVE)]
	public class MultiLeaveRoomMsg : Msg
	{
		[SerializableField("leftUserId")]
		public int leftUserId;
	}
}
