namespace President.Models
{
	/// <summary>
	/// Polling found a visitor in the player's city; the game then offers to greet.
	/// </summary>
	public class VisitorEvent
	{
	}
}
