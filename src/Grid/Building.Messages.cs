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
		/// The skill balloon's message: the skill of the player's building, once it waits to be used, opens its
		/// window (GridFacade.StartActiveSkill).
		/// </summary>
		public void UseActiveSkill()
		{
			var user = facade.currentUser;
			if (buildingModel == null || !user.IsOwnerOf(buildingModel) || !facade.IsNormalMode() || !buildingModel.CanInvokeActiveSkill(user)) return;
			facade.StartActiveSkill(buildingModel);
		}

		/// <summary>
		/// The fishing balloon's message, as ProduceCollect is the product's: a fishing that is over gives its catch.
		/// </summary>
		public void FishingCollect()
		{
			if (buildingModel != null && !facade.session.isFriendView) buildingModel.CollectFishing();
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
