namespace President.Models {
	using System.Collections.Generic;
	using System.Linq;
	using President;

	/// <summary>
	/// The actions sent in one request, in the order they ran. Actions that can be combined are
	/// merged into one CombinedAction.
	/// </summary>
	public class ActionListModel {
		[SerializableField("actions")]
		protected List<PresidentAction> m_actions = new List<PresidentAction>();

		public ActionListModel()
		{
		}

		public ActionListModel(PresidentAction first)
		{
			m_actions.Add(first);
		}

		public List<PresidentAction> actions
		{
			get { return m_actions; }
		}

		/// <summary>
		/// The owner type of the actions: every action of a list has the same one.
		/// </summary>
		public PresidentAction.OwnerUserType ownerUserType
		{
			get { return m_actions.Count > 0 ? m_actions[0].ownerUserType : PresidentAction.OwnerUserType.SELF; }
		}

		/// <summary>
		/// True when the list holds actions done in a friend's city for the friend; they are sent
		/// through the social endpoint.
		/// </summary>
		public bool hasFriendSocialAction
		{
			get { return m_actions.Any(IsFriendSocialAction); }
		}

		public IEnumerable<PresidentAction> GetActions()
		{
			return m_actions;
		}

		/// <summary>
		/// Whether action may join this list. In operation mode (multiplayer and attacks) every
		/// request carries one operation, so only an action that combines with the last one joins.
		/// </summary>
		public bool IsPackable(PresidentAction action, bool setOperationMode)
		{
			if (m_actions.Count == 0)
			{
				return true;
			}
			if (setOperationMode)
			{
				return m_actions[m_actions.Count - 1].IsCombinable(action);
			}
			return true;
		}

		/// <summary>
		/// Whether action can go in the same request at all: the request's endpoint follows from
		/// the owner type and from friend actions, so they must match.
		/// </summary>
		public bool IsForcePackable(PresidentAction action)
		{
			if (m_actions.Count == 0)
			{
				return true;
			}
			return action.ownerUserType == ownerUserType && IsFriendSocialAction(action) == hasFriendSocialAction;
		}

		/// <summary>
		/// Adds action, combined with the last one when they combine (always when forceCombine).
		/// Returns the CombinedAction made for that, or null when none was made.
		/// </summary>
		public CombinedAction Pack(PresidentAction action, bool forceCombine)
		{
			if (m_actions.Count > 0)
			{
				var last = m_actions[m_actions.Count - 1];
				if (forceCombine || last.IsCombinable(action))
				{
					var combined = last.Combine(action);
					if (combined == last)
					{
						return null;
					}
					m_actions[m_actions.Count - 1] = combined;
					return combined as CombinedAction;
				}
			}
			m_actions.Add(action);
			return null;
		}

		/// <summary>
		/// Completes the list with the session's state before it is sent; a plain list needs
		/// nothing more.
		/// </summary>
		public virtual void Build(Session session)
		{
		}

		static bool IsFriendSocialAction(PresidentAction action)
		{
			var attr = (FriendSocialActionAttibute)System.Attribute.GetCustomAttribute(action.GetType(), typeof(FriendSocialActionAttibute), true);
			return attr != null;
		}
	}
}
