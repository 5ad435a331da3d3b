/*
 * Finishes a building's coin accumulation for gold. The constructor prices the remaining time and
 * computes a shifted collection time. PrepareImpl pays when IsManageable allows, and ExecuteImpl
 * applies the shifted time only when the executing user is self.
 */
using UnityEngine;
using System;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Building_boostCoinWithGold)]
	public class BoostCoinAction : BuildingAction
	{
		[SerializableField("gold")] protected int gold;
		[SerializableField("collectedAt")] protected DateTime collectedAt;

		public BoostCoinAction()
		{
			
		}

		public BoostCoinAction( BuildingModel building ) : base( building )
		{
			// Example: with increaseTime 60 min and collectedAt 20 min ago, elapsedTime is 20 min
			// and restTime is 40 min. collectedAt then moves to 60 min ago, so one full interval
			// has passed.
			var elapsedTime = TimeProvider.time - building.collectedAt;
			var restTime = building.increaseTime - elapsedTime;
			gold = ( int )( PriceModel.TimeBoostGold( restTime ).gold );
			collectedAt = building.collectedAt.Add( -restTime );
		}
		
		protected override bool DontManipulateVersionInTeam()
		{
			return true;
		}

		public override bool PrepareImpl( UserModel context )
		{
			if ( IsManageable(context) )
			{
				var price = new PriceModel( 0, gold, 0 );
				context.Pay( price );
			}

			return base.PrepareImpl( context );
		}

		#region override
		public override bool ExecuteImpl( UserModel user )
		{
			if ( user.id == self.id )
			{
				var building = GetValue( user.buildings );
				building.BoostCoin( collectedAt );
				self.SetDirty();
			}

			return true;
		}
		#endregion	
	}

	static class BoostCoinActionExtensions
	{
		public static BoostCoinAction BoostCoin( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BoostCoinAction( model );
			return UserActionExecutions.Execute<BoostCoinAction>( user, action );
		}
	}
}
