namespace HTTP.Services.User
{
	/// <summary>
	/// The player's party on the server. The game keeps no party tasks, so a change of task has
	/// nothing to send.
	/// </summary>
	public static class Party
	{
		public static void taskChange()
		{
		}
	}
}
