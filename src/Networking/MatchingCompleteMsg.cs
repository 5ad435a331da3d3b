using President.Models;

namespace President.Networking
{
	/// <summary>
	/// The match is made: room is the multiplayer area to join.
	/// </summary>
	[SubClass(MsgType.COMPLETE_MATCHING)]
	public class MatchingCompleteMsg : Msg
	{
		[SerializableField("room")]
		public MultiAreaModel room;
	}
}
