/*
 * Building-skill action that speeds up coin production for the session user's own completed
 * coin-supplying buildings that lie wholly inside a rectangle. The constructor picks the matching
 * buildings once and stores only references to them. ExecuteImpl resolves those references against
 * the executing user's buildings, starts the skill building's cool time, and boosts each target.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace President.Models {

	[MultiPlayAction(false)]
	[PresidentAction (ActionType.BuildingSkill_boostCoinCommercial, "範囲内の自分の商業施設を時短する")]
	public class AreaBuildingBoostCoinAction : SingleTargetAction<BuildingModel>
	{
		[SerializableField("buildingHashes")]
		protected List<CollectionManager<BuildingModel>.Ref> m_buildingHashes = new List<CollectionManager<BuildingModel>.Ref> ();
		
		public AreaBuildingBoostCoinAction ()
		{}

		/// <summary>
		/// The area query runs only here, so execution acts on this fixed list rather than
		/// re-checking which buildings are in the area.
		/// </summary>
		public AreaBuildingBoostCoinAction (BuildingModel building, RectArea area) : base(building)
		{
			var currentUser = currentSession.user;
			m_buildingHashes = currentUser.buildings.userBuildings [currentUser].Completed()
				.Where(x=>x.completed && x.IsCoinSupplier() && area.IsSuperSetOf(x.GetArea()))
				.Select (x => new CollectionManager<BuildingModel>.Ref (x)).ToList();
		}
		
		public override bool ExecuteImpl (UserModel user)
		{						
			var building = GetValue (user.buildings);
			building.SetActiveSkillCoolTimeStart(TimeProvider.time);
			
			foreach(var r in m_buildingHashes)
			{
				var b = r.GetValue (user.buildings);
				// The boost is the span from the building's increaseTime to the action time; if
				// that is 10:00 and the action time is 10:05, BoostCoin receives five minutes.
				var delta = time - b.increaseTime;
				b.BoostCoin (delta);
			}

			return true;
		}

	}

	internal static class AreaBuildingBoostCoinActionExtensions
	{
		public static AreaBuildingBoostCoinAction AreaBuildingBoostCoin (
			this IHasUserExecutor user, BuildingModel building, RectArea area)
		{
			return user.Execute (new AreaBuildingBoostCoinAction (building, area));
		}
	}
}
