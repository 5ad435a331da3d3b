using System;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Brings the next generated item forward by the time of the tickets spent, at most until it
	/// is ready.
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_fasterCollectItemWithTicket)]
	public class FasterCollectItemAction : BoostCollectItemAction
	{
		public FasterCollectItemAction()
		{
		}

		public FasterCollectItemAction( BuildingModel building, PriceModel price ) : base( building )
		{
			payPrice = new PriceModel( 0, 0, 0, price.items.ToList() );
			gold = 0;
			var fasterCollectedAt = building.collectedAt - payPrice.items.GetTicketTime();
			if ( fasterCollectedAt > collectedAt )
			{
				collectedAt = fasterCollectedAt;
			}
		}
	}

	static class FasterCollectItemActionExtensions
	{
		public static FasterCollectItemAction FasterCollectItem( this IHasUserExecutor user, BuildingModel model, PriceModel price )
		{
			var action = new FasterCollectItemAction( model, price );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
