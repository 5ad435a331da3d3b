namespace President.Models
{
	/// <summary>
	/// Starts the event panel roulette for the user; the panel drawn when it stops brings its own
	/// action.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_start)]
	[MultiPlayAction(false)]
	public class EventPanelStart : PresidentAction
	{
		public EventPanelStart()
		{
		}

		public override bool ExecuteImpl(UserModel user)
		{
			currentSession.Emit(Session.EventType.START_EVENT_PANEL, user);
			return true;
		}
	}
}
