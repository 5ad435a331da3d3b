using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// A bomb of the event panel roulette: the buildings it hits break down, and the session
	/// announces the effect.
	/// </summary>
	[PresidentAction(ActionType.EventPanel_buildingBomb)]
	[MultiPlayAction(false)]
	public class EventPanelBombAction : BuildingAction
	{
		[SerializableField("buildings")]
		protected List<CollectionManager<BuildingModel>.Ref> m_buildings = new List<CollectionManager<BuildingModel>.Ref>();
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		/// <summary>
		/// Not serialized: only the executor that drew the panel shows its effect.
		/// </summary>
		protected BuildingTargetEventPanel m_eventPanel;

		public EventPanelBombAction() {}

		public EventPanelBombAction(BuildingTargetEventPanel eventPanel, BuildingModel target)
			: base(target)
		{
			m_eventPanel = eventPanel;
			m_buildings = eventPanel.GetHitBuildings(target).Reference().ToList();
			m_abilityHash = HashGenerator.defaultGenerator.Generate();
		}

		public override bool PrepareImpl(UserModel user)
		{
			foreach (var building in m_buildings.Select(x => x.GetValue(user.buildings)).Where(x => x != null))
			{
				Lock(building);
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var target = GetValue(user.buildings);
			var hits = m_buildings.Select(x => x.GetValue(user.buildings)).Where(x => x != null).ToList();
			foreach (var building in hits)
			{
				using (user.buildings.Modify(building, true))
				{
					building.Breakdown(time, m_abilityHash);
				}
			}
			if (m_eventPanel != null)
			{
				currentSession.Emit(Session.EventType.EFFECT_EVENT_PANEL, new EventPanelEventParam(user, m_eventPanel, target, hits));
			}
			currentSession.SetDirty();
			return true;
		}
	}
}
