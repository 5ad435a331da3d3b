/*
 * Ticket speed-up of a running promotion. The constructor copies the price's items and moves the
 * promotion's start earlier by their ticket time. PrepareImpl charges those items to a manageable
 * user, and ExecuteImpl passes the new start to BoostPromotionTime. A subclass gives level-ups
 * their own action type, and the FasterPromotion extension chooses between the two.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Shortens a promotion by the time of the tickets spent.
	/// </summary>
	[PresidentAction(ActionType.Building_fasterPromoteWithTicket)]
	[MultiPlayAction(false)]
	public class FasterPromotionWithTicketAction : BuildingAction
	{
		[SerializableField("items", "使用したチケット")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		[SerializableField("startedAt", "時短後のプロモーション開始時刻")]
		protected DateTime m_startedAt;

		public FasterPromotionWithTicketAction() : base() {}
		public FasterPromotionWithTicketAction(BuildingModel building, PriceModel price)
			: base(building)
		{
			// ToList takes a copy, so later changes to the price's items do not alter the recorded
			// tickets.
			m_items = price.items.ToList();
			// An earlier start shortens what remains. For example, a promotion started at 10:00
			// with 30 minutes of tickets now counts as started at 9:30.
			m_startedAt = building.promotion.startedAt - m_items.GetTicketTime();
		}

		public override bool PrepareImpl(UserModel context)
		{
			if(IsManageable(context))
				context.Pay(new PriceModel(0, 0, 0, m_items));

			// The base preparation runs for every user, manageable or not.
			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			// The start time was fixed at construction, so execution only applies it.
			user.buildings.BoostPromotionTime(building, m_startedAt);
			currentSession.SetDirty();
			return true;
		}
	}

	/// <summary>
	/// Differs from FasterPromotionWithTicketAction only in its action type.
	/// </summary>
	[PresidentAction(ActionType.Building_fasterLevelUpWithTicket)]
	[MultiPlayAction(false)]
	public class FasterLevelUpBuildingWithTicketAction : FasterPromotionWithTicketAction
	{
		public FasterLevelUpBuildingWithTicketAction() : base() {}
		public FasterLevelUpBuildingWithTicketAction(BuildingModel building, PriceModel price)
			: base(building, price)
		{}
	}

	internal static class FasterPromotionWithTicketActionExtensions
	{
		/// <summary>
		/// A level-up takes the level-up action, every other promotion this one.
		/// </summary>
		public static PresidentAction FasterPromotion(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			PresidentAction action = null;
			// Only a LevelUpPromotionModel takes the level-up action.
			if(model.promotion is LevelUpPromotionModel)
			{
				action = new FasterLevelUpBuildingWithTicketAction(model, price);
			}
			else
			{
				action = new FasterPromotionWithTicketAction(model, price);
			}
			return user.Execute(action);
		}
	}
}
