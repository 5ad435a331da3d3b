using System.Linq;

namespace President.Models
{
	/// <summary>
	/// An event panel's change of one user's coins: coin (less than 0 to take) goes to the user's
	/// coins on every side of the match, and the session announces the panel's effect.
	/// </summary>
	[MultiPlayAction(false)]
	public class SingleUserCoinEventPanelAction : PresidentAction
	{
		[SerializableField("panelType")]
		protected EventPanelType m_panelType;
		[SerializableField("targetUserId")]
		protected Users.Ref m_target;
		[SerializableField("coin")]
		protected int m_coin;

		public SingleUserCoinEventPanelAction() {}

		public SingleUserCoinEventPanelAction(EventPanelType panelType, UserModel target, int coin)
		{
			m_panelType = panelType;
			m_target = target.Reference;
			m_coin = coin;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var target = m_target.GetValue(currentSession);
			if (target == null)
			{
				return false;
			}
			target.coin += m_coin;
			var panel = currentSession.eventPanels.FirstOrDefault(x => x.type == m_panelType);
			if (panel != null)
			{
				currentSession.Emit(Session.EventType.EFFECT_EVENT_PANEL, new CoinEventPanelEventParam(target, panel, null, null, m_coin));
			}
			currentSession.SetDirty();
			return true;
		}
	}
}
