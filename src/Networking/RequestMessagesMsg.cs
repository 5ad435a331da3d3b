namespace President.Networking
{
	/// <summary>
	/// Asks the server for the room's log messages; it answers with a LogMessagesMsg.
	/// </summary>
	[SubClass(MsgType.REQUEST_MESSAGES)]
	public class RequestMessagesMsg : Msg
	{
	}
}
