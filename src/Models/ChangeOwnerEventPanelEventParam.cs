using System.Collections.Generic;

namespace President.Models
{
	/// <summary>An event panel that gave a building to another player (toUser).</summary>
	public class ChangeOwnerEventPanelEventParam : EventPanelEventParam
	{
		public ChangeOwnerEventPanelEventParam(UserModel user, EventPanel eventPanel, BuildingModel building, IEnumerable<BuildingModel> effectBuildings, UserModel toUser)
			: base(user, eventPanel, building, effectBuildings)
		{
			this.toUser = toUser;
		}

		public UserModel toUser { get; private set; }
	}
}
