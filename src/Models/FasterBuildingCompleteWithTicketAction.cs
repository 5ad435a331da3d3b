using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Shortens the construction of a building by the time of the tickets spent.
	/// </summary>
	[PresidentAction(ActionType.Building_fasterCompleteWithTicket)]
	[MultiPlayAction(false)]
	public class FasterBuildingCompleteWithTicketAction : BuildingAction
	{
		[SerializableField("items", "使用したチケット")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		[SerializableField("buildStartedAt", "時短後の建設開始時刻")]
		protected DateTime m_buildStartedAt;

		public FasterBuildingCompleteWithTicketAction() : base() {}
		/// <summary>
		/// The new start is fixed here: a start at 10:00 with 30 minutes of tickets gives 9:30.
		/// </summary>
		public FasterBuildingCompleteWithTicketAction(BuildingModel building, PriceModel price)
			: base(building)
		{
			m_items = price.items.ToList();
			m_buildStartedAt = building.buildStartedAt - m_items.GetTicketTime();
		}

		public override bool PrepareImpl(UserModel context)
		{
			if(IsManageable(context))
				context.Pay(new PriceModel(0, 0, 0, m_items));

			return base.PrepareImpl(context);
		}

		public override bool ExecuteImpl(UserModel user)
		{
			var building = this.GetValue(user.buildings);
			user.buildings.BoostBuildingTime(building, m_buildStartedAt);
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class FasterBuildingCompleteWithTicketActionExtensions
	{
		public static FasterBuildingCompleteWithTicketAction FasterComplete(this IHasUserExecutor user, BuildingModel model, PriceModel price, Features features = null)
		{
			return user.Execute(new FasterBuildingCompleteWithTicketAction(model, price));
		}
	}
}
