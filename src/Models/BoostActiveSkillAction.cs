/*
 * Finishes a building's active skill cool time for gold. The price is fixed from the remaining
 * cool time when the action is built. PrepareImpl pays it when IsManageable allows, and
 * ExecuteImpl boosts the skill and marks self dirty.
 */
using UnityEngine;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Building_boostSkillCoolTimeWithGold)]
	public class BoostActiveSkillAction : BuildingAction
	{
		[SerializableField("gold")] protected int gold;

		public BoostActiveSkillAction()
		{
		
		}
		
		public BoostActiveSkillAction( BuildingModel building ) : base( building )
		{
			// Computed once here and serialized, so the amount paid does not follow later changes
			// to the remaining time.
			gold = ( int )( PriceModel.TimeBoostGold( building.activeSkillRemainings ).gold );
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
			var building = GetValue( user.buildings );
			building.BoostActiveSkill();
			self.SetDirty();
			return true;
		}
		#endregion	
	}

	static class BoostActiveSkillActionExtensions
	{
		public static BoostActiveSkillAction BoostActiveSkill( this IHasUserExecutor user, BuildingModel model )
		{
			var action = new BoostActiveSkillAction( model );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
