namespace President.App.MainStates.SetUpStates
{
	/// <summary>
	/// Base for the settings screens reached from the settings menu. Back returns to the menu
	/// unless a screen handles it itself.
	/// </summary>
	public class Base : PlayingState
	{
		public override void OnBack()
		{
			Enter<SetUpState>();
		}
	}
}
