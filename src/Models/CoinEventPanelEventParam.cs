using System.Collections.Generic;

namespace President.Models
{
	/// <summary>An event panel that changed the player's coins by coinDiff.</summary>
	public class CoinEventPanelEventParam : EventPanelEventParam
	{
		public CoinEventPanelEventParam(UserModel user, EventPanel eventPanel, BuildingModel building, IEnumerable<BuildingModel> effectBuildings, int coinDiff)
			: base(user, eventPanel, building, effectBuildings)
		{
			this.coinDiff = coinDiff;
		}

		public int coinDiff { get; private set; }
	}
}
