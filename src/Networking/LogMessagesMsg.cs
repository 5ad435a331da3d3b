using System.Collections.Generic;
using President.Models;

namespace President.Networking
{
	/// <summary>
	/// Log messages of the room, oldest first.
	/// </summary>
	[SubClass(MsgType.LOG_MESSAGES)]
	public class LogMessagesMsg : Msg
	{
		[SerializableField("logs")]
		public List<LogModel> logs;
	}
}
