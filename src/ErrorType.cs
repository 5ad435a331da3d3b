namespace President
{
	/// <summary>
	/// How an error is handled: NONE is no error, WARNING only shows an alert, every other type
	/// is critical (the dialog reboots the game), BANNED also opens the banned-user page.
	/// Sent by the server as the name.
	/// </summary>
	public enum ErrorType
	{
		NONE,
		WARNING,
		CRITICAL,
		UNKNOWN,
		BANNED,
	}
}
