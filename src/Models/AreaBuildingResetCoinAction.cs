/*
 * Building-skill action that resets the stored coin amount of completed coin-supplying buildings
 * inside a rectangle. Unlike the boost skill, it targets buildings owned by users other than the
 * session user. The constructor fixes the target references, and ExecuteImpl starts the cool time
 * and then calls ResetCoin at the action time on each target.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace President.Models {
	
	[MultiPlayAction(false)]
	[PresidentAction (ActionType.BuildingSkill_resetCollectCoinCommercial, "範囲内の自分の商業施設をコイン量をリセットする")]
	public class AreaBuildingResetCoinAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("buildingHashes")]
		protected List<CollectionManager<BuildingModel>.Ref> m_buildingHashes = new List<CollectionManager<BuildingModel>.Ref> ();
		
		public AreaBuildingResetCoinAction ()
		{}
		
		public AreaBuildingResetCoinAction (BuildingModel building, RectArea area) : base(building)
		{
			var user = currentSession.user;
            // The query starts from all buildings and drops those whose owner is the session user,
            // so only other users' buildings inside the area are kept.
            m_buildingHashes = user.buildings.Where(x => !x.user.IsSameUser(user))
				.Completed()
				.Where(x=>x.completed && x.IsCoinSupplier() && area.IsSuperSetOf(x.GetArea()))
				.Select (x => new CollectionManager<BuildingModel>.Ref (x)).ToList();
		}
		
		public override bool ExecuteImpl (UserModel user)
		{						
			var building = GetValue (user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);

			foreach(var r in m_buildingHashes)
			{
				// Targets are resolved through the executing user's buildings collection, the same
				// one the skill building comes from.
				var b = r.GetValue (user.buildings);
				b.ResetCoin(time);
			}

			return true;
		}
	}

	internal static class AreaBuildingResetCoinActionActionExtensions
	{
		public static AreaBuildingResetCoinAction AreaBuildingResetCoin (
			this IHasUserExecutor user, BuildingModel building, RectArea area)
		{
			return user.Execute(new AreaBuildingResetCoinAction (building, area));
		}
	}
}
