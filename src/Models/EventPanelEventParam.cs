using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// What an event panel did, as the session announces it (Session.EventType.EFFECT_EVENT_PANEL):
	/// the player whose panel it was, the panel, the building it hit and the buildings it affected.
	/// </summary>
	public class EventPanelEventParam
	{
		public EventPanelEventParam(UserModel user, EventPanel eventPanel, BuildingModel building, IEnumerable<BuildingModel> effectBuildings)
		{
			this.user = user;
			this.eventPanel = eventPanel;
			this.building = building;
			this.effectBuildings = effectBuildings != null ? effectBuildings.ToList() : new List<BuildingModel>();
		}

		public UserModel user { get; private set; }

		public EventPanel eventPanel { get; private set; }

		public BuildingModel building { get; private set; }

		public List<BuildingModel> effectBuildings { get; private set; }
	}
}
