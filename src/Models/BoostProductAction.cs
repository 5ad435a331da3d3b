/*
 * Completes a building's current product for gold. The constructor measures production progress
 * scaled by the building's speed, prices the rest into payPrice and derives collectedAt.
 * PrepareImpl pays when IsManageable allows, and ExecuteImpl calls BoostProduct only when the
 * executing user is self.
 */
using UnityEngine;
using System;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Product_boostWithGold)]
	public class BoostProductAction : BuildingAction
	{
		[SerializableField("gold")] protected int gold;
		[SerializableField("payPrice")] public PriceModel payPrice;
		[SerializableField("collectedAt")] protected DateTime collectedAt;
		
		public BoostProductAction()
		{
		
		}
		
		public BoostProductAction( BuildingModel building ) : base( building )
		{
			var startedAt = building.productItem.GetStartedAt( building );
			// Example: a start 10 min ago at speed 2 gives 20 min of progress. For a 30 min item,
			// restTime is then 10 min and collectedAt is startedAt minus 10 min.
			var elapsedTime = ( TimeProvider.time - startedAt ).Mul( ( double )building.speedForProduce );
			var restTime = ( building.productItem.GetItem( 0 ).time - elapsedTime );
			payPrice = PriceModel.TimeBoostGold( restTime );
			gold = ( int )( payPrice.gold );
			collectedAt = startedAt.Add( -restTime );
		}
		
		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}

		public override bool PrepareImpl( UserModel context )
		{
			if ( IsManageable(context) )
			{
				context.Pay( payPrice );
			}

			return base.PrepareImpl( context );
		}
		
		#region override
		public override bool ExecuteImpl( UserModel user )
		{
			if ( user.id == self.id )
			{
				var building = GetValue( user.buildings );
				building.BoostProduct( user, collectedAt );
				self.SetDirty();
			}

			return true;
		}
		#endregion	
	}

	static class BoostProductActionExtensions
	{
		public static BoostProductAction BoostProduct( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BoostProductAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
