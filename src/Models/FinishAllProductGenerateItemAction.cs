/*
 * Finishes all item generation and production on chosen buildings as a building skill. The
 * constructor stores the hashes of the generating and producing buildings. ExecuteImpl matches
 * those hashes against the session user's current generating and producing buildings and emits a
 * SKILL_INVOKE context that targets them all. The boosting happens in the context callback, and
 * only when the executing user is self.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using President.Grid;

namespace President.Models
{
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.BuildingSkill_finishAllProductGenerateItem)]
    public class FinishAllProductGenerateItemAction : SingleTargetAction<BuildingModel>
    {
    	[SerializableField("hash")]
    	protected string m_hash;
    	/// <summary>
    	/// Only hashes are kept, so the buildings are looked up again at execution. A stored hash
    	/// that no longer matches a generating or producing building is skipped.
    	/// </summary>
    	[SerializableField("generateBuildingHashList")]
        protected List<string> m_generateBuildingHashList;
    	[SerializableField("productBuildingHashList")] 
    	protected List<string> m_productBuildingHashList;
        
        public FinishAllProductGenerateItemAction() { }

        public FinishAllProductGenerateItemAction(BuildingModel building, IEnumerable<BuildingModel> generatingBuildingList, IEnumerable<BuildingModel> producingBuildingList) : base(building)
        {
	        m_generateBuildingHashList = generatingBuildingList.Select(s => s.hash).ToList();
	        m_productBuildingHashList = producingBuildingList.Select(s => s.hash).ToList();
        }

		public override bool PrepareImpl(UserModel user) => true;

		public override bool ExecuteImpl(UserModel user)
		{
			var buildingModel = GetValue(user.buildings);
			buildingModel.SetActiveSkillCoolTimeStart(TimeProvider.time);

			var targetBuildings = new List<BuildingModel>();
			// The lookup uses Session.current.user rather than the user parameter.
			var generatingBuildingList = Session.current.user.buildings.generatingBuildings.GetAll()
				.Where(s => m_generateBuildingHashList.Contains(s.hash)).ToList();
			var producingBuildingList = Session.current.user.buildings.producingBuildings.GetAll()
				.Where(s => m_productBuildingHashList.Contains(s.hash)).ToList();
			targetBuildings.AddRange(generatingBuildingList);
			targetBuildings.AddRange(producingBuildingList);

			var context = new SkillInvokeContext(
				buildingModel,
				targetBuildings.ToList(),
				() =>
				{
					// For any other user the callback does nothing, so only self's buildings are
					// boosted.
					if (user.id == self.id)
					{
						foreach (var targetBuilding in generatingBuildingList)
						{
							var elapsedProduce = targetBuilding.timeElapsedForProduce;
							// The time left is the item's generation time minus the time already
							// spent. For example, 10 minutes minus 4 minutes leaves 6 minutes, so
							// collectedAt is moved 6 minutes earlier before BoostItem.
							var leftTime = (TimeSpan)targetBuilding.GetGenerateItem().time - elapsedProduce;
							var collectedAt = targetBuilding.collectedAt.Add(-leftTime);
							targetBuilding.BoostItem(user, collectedAt);
						}

						foreach (var targetBuilding in producingBuildingList)
						{
							// A producing building is boosted only if its product item count is
							// above zero.
							if (targetBuilding.productItem.GetItemNum() > 0)
							{
								targetBuilding.BoostProduct(user);
							}
						}

						currentSession.SetDirty();
					}
				},
				null);

			// self is marked dirty when the action executes, before the boosts in the callback
			// have run.
			self.SetDirty();
			user.Emit(UserModel.EventType.SKILL_INVOKE, context);

			return true;
		}
    }
    
    static class FinishAllProductGenerateItemActionExtensions
    {
	    public static FinishAllProductGenerateItemAction GetFinishAllProductGenerateItemSkill(this IHasUserExecutor user, BuildingModel building, IEnumerable<BuildingModel> generatingBuildingList, IEnumerable<BuildingModel> producingBuildingList)
        {
            return user.Execute(new FinishAllProductGenerateItemAction(building, generatingBuildingList, producingBuildingList));
        }
    }
}
