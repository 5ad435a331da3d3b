namespace President.Networking
{
	/// <summary>
	/// A visitor left the city's social room.
	/// </summary>
	[SubClass(MsgType.SOCIAL_LEAVE)]
	public class SocialLeaveRoomMsg : Msg
	{
		[SerializableField("leftUserId")]
		public int leftUserId;
	}
}
