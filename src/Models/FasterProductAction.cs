using System;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Brings a product forward by the time of the tickets spent, at most until it is done.
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_fasterProductWithTicket)]
	public class FasterProductAction : BoostProductAction
	{
		public FasterProductAction()
		{
		}

		public FasterProductAction( BuildingModel building, PriceModel price ) : base( building )
		{
			// The tickets are the price paid in prepare; no gold is spent.
			payPrice = new PriceModel( 0, 0, 0, price.items.ToList() );
			gold = 0;
			var fasterStartedAt = building.productItem.GetStartedAt( building ) - payPrice.items.GetTicketTime();
			if ( fasterStartedAt > collectedAt )
			{
				collectedAt = fasterStartedAt;
			}
		}
	}

	static class FasterProductActionExtensions
	{
		public static FasterProductAction FasterProduct( this IHasUserExecutor user, BuildingModel model, PriceModel price )
		{
			var action = new FasterProductAction( model, price );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
