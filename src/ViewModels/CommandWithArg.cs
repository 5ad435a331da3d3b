namespace President.ViewModels
{
	/// <summary>
	/// A Command that carries a value from the view (a typed text, a selected item...).
	/// </summary>
	public delegate void CommandWithArg(object arg);
}
