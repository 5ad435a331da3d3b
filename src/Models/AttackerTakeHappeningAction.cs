/*
 * Starts a happening on a building that an attacker is acting on. ExecuteImpl fails when the
 * building is missing or already has a happening. Otherwise it builds a BuildingHappeningModel
 * from the stored parameter def and starts it inside a modify scope on the user's buildings.
 */
using UnityEngine;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	// 指定した建物にハプニングを発生させる
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Attacker_takeHappening,"指定建物にハプニングを発生させる")]
	public class AttackerTakeHappeningAction : AttackerAction
	{
		[SerializableField( "happeningParamId", "ハプニングパラメータ" )]
		public Def<HappeningParamDef>.Ref happeningParam;

		public AttackerTakeHappeningAction()
		{

		}
		
		public AttackerTakeHappeningAction( AttackerModel attacker, BuildingModel building, HappeningParamDef happening  ) : base( attacker, building )
		{
			happeningParam = happening.Reference;
		}
		
		#region override
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue( user.buildings );
			if ( building == null || building.hasHappening )
			{
				return false;
			}
			
			using( var m = user.buildings.Modify( building, true ) )
			{
				// The random value comes from UnityEngine.Random at execution time, in the range 0
				// to 999999, and is not stored in the action. The reward list starts empty.
				var happening = new BuildingHappeningModel( happeningParam.Value, TimeProvider.time, Random.Range(0,1000000), building.hash, 0, new List<Reward>() ,new HappeningModel.FriendReward() );
				building.StartHappening( happening );
			}
			return true;
		}
		#endregion	
	}
	
	static class AttackerTakeHappeningActionExtensions
	{
		public static AttackerTakeHappeningAction TakeAttackerHappening( this IHasUserExecutor user, AttackerModel attacker, BuildingModel building, HappeningParamDef happening )
		{
			return UserActionExecutions.Execute( user, new AttackerTakeHappeningAction( attacker, building, happening ) );
		}
	}
}
