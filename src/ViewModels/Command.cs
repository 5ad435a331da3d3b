namespace President.ViewModels
{
	/// <summary>
	/// An action a view raises on its view model (a button's click, a close request...).
	/// </summary>
	public delegate void Command();
}
