namespace President.Networking
{
	/// <summary>
	/// Opens a connection: the client sends the channel token it got with the setting, the
	/// server answers with the same message once the token is accepted.
	/// </summary>
	[SubClass(MsgType.CONNECTION)]
	public class ConnectionMsg : Msg
	{
		[SerializableField("token"), Optional]
		public string token;

		public ConnectionMsg()
		{
		}

		public ConnectionMsg(string token)
		{
			this.token = token;
		}
	}
}
