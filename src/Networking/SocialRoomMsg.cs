using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Everyone now in the city's social room.
	/// </summary>
	[SubClass(MsgType.SOCIAL_ROOM)]
	public class SocialRoomMsg : Msg
	{
		[SerializableField("visitors")]
		public List<VisitorModel> visitors;
	}
}
