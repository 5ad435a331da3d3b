namespace President
{
	/// <summary>
	/// Marks the object that sends the game's actions to the server (ActionSender).
	/// </summary>
	public interface IActionSender
	{
	}
}
