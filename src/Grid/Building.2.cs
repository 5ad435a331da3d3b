using UnityEngine;
using President.Models;

namespace President.Grid
{
	public partial class Building
	{
		/// <summary>The footprint of the building's model: its cells and its home cell.</summary>
		public BuildingModel.Footprint area
		{
			get { return buildingModel != null ? buildingModel.area : null; }
		}

		/// <summary>Width and depth of the footprint in cells, as the building is turned.</summary>
		public Vector2 size
		{
			get { return model != null ? model.GetRotatedShape() : Vector2.zero; }
		}

		/// <summary>The world position of the middle of the footprint.</summary>
		public Vector3 Center
		{
			get
			{
				if (model == null) return transform.position;
				return GridFacade.GridToWorld(model.pos + (model.GetRotatedShape() - Vector2.one) * 0.5f);
			}
		}

		/// <summary>
		/// The buyout bar's complete button: the buyer ends its buyout of this building once the
		/// buyout's time is over.
		/// </summary>
		public void CompleteBuyout()
		{
			var buyout = Session.current.buyouts.GetLatestBuyoutModel(buildingModel);
			if (buyout == null || buyout.completedAt > TimeProvider.time) return;
			if (!buyout.GetUser(facade.currentUser.buildings).IsSameUser(facade.currentUser)) return;
			facade.currentUser.BuyoutComplete(buyout);
		}

		/// <summary>
		/// The buyout bar's buyout button: the owner of this building ends the buyout another
		/// user runs on it once the buyout's time is over.
		/// </summary>
		public void CompleteBuyoutOtherUser()
		{
			var buyout = Session.current.buyouts.GetLatestBuyoutModel(buildingModel);
			if (buyout == null || buyout.completedAt > TimeProvider.time) return;
			if (!buildingModel.IsOwned(facade.currentUser)) return;
			facade.currentUser.BuyoutComplete(buyout);
		}
	}
}
