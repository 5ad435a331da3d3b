namespace President
{
	/// <summary>
	/// Code of an error raised on the client; NONE adds nothing to the message.
	/// </summary>
	public enum ClientErrorCode
	{
		NONE,
	}
}
