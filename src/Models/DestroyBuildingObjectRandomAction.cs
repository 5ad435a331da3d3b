/*
 * Removes one blank building object from the grid as a building skill. The constructor copies the
 * camera and removal timings from the skill and keeps the target blank building. ExecuteImpl
 * starts the cooldown and emits a SKILL_INVOKE context. Its callback moves the camera to the
 * target and then removes it from the user's buildings after the combined delay. For a manageable
 * user, the matching obstacle mission is also removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Defs;
using President.Models.Skills;
using President.Tweening;

namespace President.Models
{
	[PresidentAction(ActionType.BuildingSkill_destroyBuildingObjectRandom)]
    public class DestroyBuildingObjectRandomAction : SingleTargetAction<BuildingModel>
    {
		[SerializableField("hash")]
		protected string m_hash;
		/// <summary>
		/// Only the hash and the object id are marked for serialization. The timings, the target
		/// model and m_targetType are set in the constructor and are not.
		/// </summary>
		[SerializableField("areaBuildingObjectId")]
		protected int m_areaBuildingObjectId;
		protected int m_cameraTime;
		protected int m_removeTime;
		protected BlankBuildingModel m_destroyBuilding;
		Def<BuildingTypeDef>.Ref m_targetType;

		public DestroyBuildingObjectRandomAction() {}
		public DestroyBuildingObjectRandomAction(BuildingModel building, BlankBuildingModel destroyBuilding) : base(building)
		{
			// The cast gives null unless the active skill is DestroyBuildingObjectRandom. Both
			// timings are in milliseconds.
			var skill = building.def.activeSkill as DestroyBuildingObjectRandom;
			m_cameraTime = skill.skillParam.cameraTime;
			m_removeTime = skill.skillParam.removeTime;
			m_destroyBuilding = destroyBuilding;
			m_hash = building.hash;
			m_areaBuildingObjectId = destroyBuilding.id;
		}
		
		public override bool PrepareImpl(UserModel user) => true;

		public override bool ExecuteImpl(UserModel user)
		{
			var targetBuildings = new System.Collections.Generic.List<BuildingModel>();
			targetBuildings.Add(m_destroyBuilding);

			var buildingModel = GetValue(user.buildings);
			buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);
			
			var context = new SkillInvokeContext(
				buildingModel,
				targetBuildings,
				() =>
				{
					// First throws unless the grid shows a BlankBuildingModel with the target's
					// hash.
					var gridBuilding = SingletonBehaviour<GridFacade>.Instance.buildings.First(x => x.buildingModel is BlankBuildingModel && x.buildingModel.hash == m_destroyBuilding.hash);
					// The zoom and move take removeTime, and the removal waits for cameraTime plus
					// removeTime. For example, 300 and 1200 ms give a 1.2 second camera move and
					// removal at 1.5 seconds.
					SingletonBehaviour<GridCamera>.Instance.ZoomTo(240f, m_removeTime / 1000f);
					SingletonBehaviour<GridCamera>.Instance.MoveTo(gridBuilding, m_removeTime / 1000f, Methods.easeOutQuad);

					UnityUtils.InvokeAfterSeconds(SingletonBehaviour<GridCamera>.Instance, (m_cameraTime + m_removeTime) / 1000f,
						() =>
						{
							// PurgeInsufficients runs on the blank building before it is taken out
							// of the current session user's buildings.
							m_destroyBuilding.PurgeInsufficients();
							Session.current.user.buildings.Remove(m_destroyBuilding);
						}
					);
					
					// ミッションの消去
					if (IsManageable(user))
					{
						// This runs as soon as the callback runs, before the delayed removal.
						user.missions.RemoveObstacle(m_destroyBuilding.def);
					}
				},
				null);

			user.Emit(UserModel.EventType.SKILL_INVOKE, context);

			return true;
		}
	}

	static class DestroyBuildingObjectRandomActionExtensions
	{
		public static DestroyBuildingObjectRandomAction GetDestroyBuildingObjectRandomActiveSkill(this IHasUserExecutor user, BuildingModel building, BlankBuildingModel destroyBuilding)
		{
			return user.Execute(new DestroyBuildingObjectRandomAction(building, destroyBuilding));
		}
	}
}
