/*
 * Completes a building's item generation for gold. The constructor prices the time left on the
 * generated item, keeps that PriceModel in payPrice and derives an earlier collectedAt.
 * PrepareImpl pays payPrice when IsManageable allows, and ExecuteImpl calls BoostItem only when
 * the executing user is self.
 */
using UnityEngine;
using System;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Building_boostCollectItemWithGold)]
	public class BoostCollectItemAction : BuildingAction
	{
		[SerializableField("gold")] protected int gold;
		[SerializableField("payPrice")] public PriceModel payPrice;
		[SerializableField("collectedAt")] protected DateTime collectedAt;

		public BoostCollectItemAction()
		{
			
		}

		public BoostCollectItemAction( BuildingModel building ) : base( building )
		{
			var elapsedTime = building.timeElapsedForProduce;
			var restTime = building.GetGenerateItem().time - elapsedTime;
			payPrice = PriceModel.TimeBoostGold( restTime );
			gold = ( int )( payPrice.gold );
			// Moves collectedAt back by the remaining time plus one second. With an item time of
			// 300 s and 100 s elapsed, restTime is 200 s and collectedAt shifts 201 s earlier.
			collectedAt = building.collectedAt.Add( -restTime.Add( TimeSpan.FromSeconds( 1.0 ) ) );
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
				building.BoostItem( user, collectedAt );
				self.SetDirty();
			}

			return true;
		}
		#endregion	
	}

	static class BoostCollectItemActionExtensions
	{
		public static BoostCollectItemAction BoostCollectItem( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BoostCollectItemAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
