using System.Linq;

namespace President.Models
{
	/// <summary>
	/// An event panel's change of a building: it is made on every side of the match, and the
	/// session announces the panel's effect. The panel's user is the player whose panel it is.
	/// </summary>
	public abstract class BuildingEventPanelAction : BuildingAction
	{
		[SerializableField("panelType")]
		protected EventPanelType m_panelType;
		[SerializableField("panelUserId")]
		protected Users.Ref m_panelUser;

		public BuildingEventPanelAction() {}

		public BuildingEventPanelAction(EventPanelType panelType, UserModel panelUser, BuildingModel target)
			: base(target)
		{
			m_panelType = panelType;
			m_panelUser = panelUser.Reference;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var target = GetValue(user.buildings);
			var panelUser = m_panelUser.GetValue(currentSession);
			if (target == null || panelUser == null)
			{
				return false;
			}
			Change(user.buildings, target, panelUser);
			var panel = currentSession.eventPanels.FirstOrDefault(x => x.type == m_panelType);
			if (panel != null)
			{
				currentSession.Emit(Session.EventType.EFFECT_EVENT_PANEL, CreateParam(panel, panelUser, target));
			}
			currentSession.SetDirty();
			return true;
		}

		protected abstract void Change(Buildings buildings, BuildingModel target, UserModel panelUser);

		protected virtual EventPanelEventParam CreateParam(EventPanel panel, UserModel panelUser, BuildingModel target)
		{
			return new EventPanelEventParam(panelUser, panel, target, new[] { target });
		}
	}
}
