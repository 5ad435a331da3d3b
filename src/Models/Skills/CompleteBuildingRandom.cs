/*
 * Active skill that picks one building still under construction, or the base building of an
 * unfinished promotion, and hands it with the invoking building to the user's
 * GetCompleteBuildingRandomActiveSkill. HasEffect and Invoke share GetCompletableBuildings, so a
 * skill reporting an effect finds at least one candidate, unless the state changes in between.
 * With no candidates, Invoke shows the first not-invokable staff message, calls PrepareActiveSkill
 * and returns without choosing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;using President.Models.Skills;

namespace President.Models.Skills
{
	[StaticSerializable]
    [SubClass(SkillType.COMPLETE_BUILDING_RANDOM)]
	public class CompleteBuildingRandom : BuildingActiveSkill
	{
		public class BuildingsSkillParam
		{
            [SerializableField("cameraTime", "カメラの移動タイム")]
            protected XorInt m_cameraTime; 
            public int cameraTime{get{return (int)m_cameraTime;}}

            [SerializableField("removeTime", "完成遅延タイム")]
            protected XorInt m_removeTime;
            public int removeTime { get { return (int)m_removeTime; } }
		}

        [SerializableField("skillParam", "アクティブスキルパラメーター")]
        protected BuildingsSkillParam m_skillParam;
        public BuildingsSkillParam skillParam{get{return m_skillParam;}}

		public override string GetDescription()
		{
            return string.Format(descDef.description);
		}

        /// <summary>
        /// NONE tells callers the player does not pick a target; the skill chooses one itself.
        /// </summary>
        public override SkillTargetType skillTargetType
        {
            get { return SkillTargetType.NONE; }
        }

        public override bool HasEffect(UserModel user, BuildingModel building)
        {
            return this.GetCompletableBuildings(user, building).Count > 0;
        }

        /// <summary>
        /// Candidates are buildings that are neither completable nor completed, plus the base model
        /// of each promotion that cannot be completed yet.
        /// </summary>
        List<BuildingModel> GetCompletableBuildings(UserModel user, BuildingModel building)
        {
            List<BuildingModel> buildings = new List<BuildingModel>();

            if (Session.current.isTeamMulti)
            {
                buildings = user.buildings.teamBuildings[user].Where(x => !x.isCompletable && !x.completed).ToList();

                // A promoting building's base model is added only when it is not already listed.
                // For example, if base building A is also incomplete, A appears once and the count
                // stays 1.
                IEnumerable<BuildingModel> promoting = user.buildings.teamBuildings[user].Where(x => x.isPromoting && !x.isPromotionCompletable);
                foreach (var promotingBuilding in promoting)
                {
                    if (!buildings.Contains(promotingBuilding.basePromotionModel))
                        buildings.Add(promotingBuilding.basePromotionModel);
                }
            }
            else
            {
                // In solo play the incomplete list comes from the session and the promotions from
                // the user's promotingBuildings. Base models are added here without the duplicate
                // check used in team play.
                buildings = Session.current.buildings.incompleteBuildings[user].Where(x => !x.isCompletable).ToList();
                IEnumerable<BuildingModel> promoting = user.buildings.promotingBuildings[user].Where(x => !x.isPromotionCompletable);
                if (promoting.Any())
                {
                    foreach (var promotingBuilding in promoting)
                    {
                        buildings.Add(promotingBuilding.basePromotionModel);
                    }
                }
            }
            return buildings;
        }

        public override void Invoke(UserModel user, BuildingModel building)
		{
            var buildings = this.GetCompletableBuildings(user, building);
            int buildingsCount = buildings.Count();
            if (buildingsCount == 0)
            {
                var messages = descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog(messages, () => { });
                building.PrepareActiveSkill();
                return;
            }

            // Choose is only reached with a non-empty list, because the empty case returned above.
            BuildingModel result = buildings.Choose();
            user.GetCompleteBuildingRandomActiveSkill(building, result);
        }
	}
}
