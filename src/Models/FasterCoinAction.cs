using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// Brings a building's coins forward by the time of the tickets spent, at most until it is
	/// full.
	/// </summary>
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Building_fasterCoinWithTicket)]
	public class FasterCoinAction : BoostCoinAction
	{
		[SerializableField("items", "使用したチケット")]
		protected List<ItemModel> m_items = new List<ItemModel>();

		public FasterCoinAction()
		{
		}

		public FasterCoinAction( BuildingModel building, PriceModel price ) : base( building )
		{
			m_items = price.items.ToList();
			gold = 0;
			// The base leaves collectedAt where the building reads as full; the tickets never go
			// further back than that.
			var fasterCollectedAt = building.collectedAt - m_items.GetTicketTime();
			if ( fasterCollectedAt > collectedAt )
			{
				collectedAt = fasterCollectedAt;
			}
		}

		public override bool PrepareImpl( UserModel context )
		{
			if ( IsManageable(context) )
			{
				context.Pay( new PriceModel( 0, 0, 0, m_items ) );
			}
			return true;
		}
	}

	static class FasterCoinActionExtensions
	{
		public static FasterCoinAction FasterCoin( this IHasUserExecutor user, BuildingModel model, PriceModel price )
		{
			var action = new FasterCoinAction( model, price );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
