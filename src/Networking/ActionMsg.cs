using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Actions made in the room, in sequence order.
	/// </summary>
	[SubClass(MsgType.ACTION)]
	public class ActionMsg : Msg
	{
		[SerializableField("actions")]
		public List<PresidentAction> actions;
	}
}
