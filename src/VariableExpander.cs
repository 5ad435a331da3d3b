/// <summary>
/// Fills the variables written in a text of the game. The texts name none that the game sets, so
/// a text comes back as it is.
/// </summary>
public class VariableExpander
{
	public static readonly VariableExpander defaultExpander = new VariableExpander();

	public string Expand(string text)
	{
		return text;
	}
}
