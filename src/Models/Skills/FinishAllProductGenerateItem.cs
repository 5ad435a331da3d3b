/*
 * Active skill that gathers two lists of the user's available buildings: generating buildings
 * whose collection is not complete, and producing buildings with room for more products. HasEffect
 * and Invoke share GetBuildings, and both treat the skill as usable when either list has an entry.
 * Invoke passes the two lists to GetFinishAllProductGenerateItemSkill; when both are empty, it
 * shows the first not-invokable message and calls PrepareActiveSkill. The description fills its
 * first placeholder with skillParam.value from the base class.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;using President.Models.Skills;

namespace President.Models.Skills
{
	[StaticSerializable]
    [SubClass(SkillType.FINISH_ALL_PRODUCT_GENERATE_ITEM)]
	public class FinishAllProductGenerateItem : DefalutBuildingActiveSkill
	{
		public override string GetDescription()
		{
            return string.Format(descDef.description, skillParam.value);
		}

        public override SkillTargetType skillTargetType
        {
            get { return SkillTargetType.NONE; }
        }

        public override bool HasEffect(UserModel user, BuildingModel building)
        {
            var tuple                   = GetBuildings(user, building);
            var generateFinishBuildings = tuple.first;
            var productFinishBuildings  = tuple.second;
            // The product list counts only entries that report a product item. Generate entries
            // count unconditionally.
            return productFinishBuildings.Any(x => x.HasProductItem()) || generateFinishBuildings.Count > 0;
        }

        /// <summary>
        /// first holds the generate-finish buildings and second holds the product-finish buildings.
        /// Buildings in the middle of a promotion, or whose promotion can be completed, are
        /// excluded in both branches.
        /// </summary>
        CTuple<List<BuildingModel>, List<BuildingModel>> GetBuildings(UserModel user, BuildingModel building)
        {
            var generateFinishBuildings = new List<BuildingModel>();
            var productFinishBuildings = new List<BuildingModel>();

            if (Session.current.isTeamMulti)
            {
                // Team play scans every available team building once, indexed by the user object.
                // A building with both a generate item and a product item can land in both lists.
                List<BuildingModel> buildings = user.buildings.teamBuildings[user].Where(s=>s.available).ToList();
                foreach (var bld in buildings)
                {
                    if (bld.isPromoting || bld.isPromotionCompletable)
                        continue;
                    if (bld.HasGenerateItem() && bld.GetCollectStatus() != BuildingModel.CollectStatus.COMPLETE)
                    {
                        generateFinishBuildings.Add(bld);
                    }

                    // A product building qualifies while its collectable count is below the item
                    // count. For example, 3 collectable of 5 qualifies, while 5 of 5 does not.
                    if (bld.HasProductItem() && bld.GetCollectableProductCount() < bld.productItem.GetItemNum())
                    {
                        productFinishBuildings.Add(bld);
                    }
                }
            }
            else
            {
                // Solo play reads separate generating and producing collections keyed by user.id.
                // It applies the availability and fullness filters before skipping promotions.
                var generating = user.buildings.generatingBuildings[user.id].Where(s => s.available && s.GetCollectStatus() != BuildingModel.CollectStatus.COMPLETE).ToList();
                var producing = user.buildings.producingBuildings[user.id].Where(s => s.available && s.GetCollectableProductCount() < s.productItem.GetItemNum()).ToList();

                foreach (var bld in generating)
                {
                    if (bld.isPromoting || bld.isPromotionCompletable)
                        continue;
                    generateFinishBuildings.Add(bld);
                }

                foreach (var bld in producing)
                {
                    if (bld.isPromoting || bld.isPromotionCompletable)
                        continue;
                    productFinishBuildings.Add(bld);
                }
            }

            return CTuple.Create(generateFinishBuildings, productFinishBuildings);
        }

        public override void Invoke(UserModel user, BuildingModel building)
		{
			var tuple                   = GetBuildings(user, building);
            var generateFinishBuildings = tuple.first;
            var productFinishBuildings  = tuple.second;

            // Mirrors HasEffect, so the alert path is taken exactly when HasEffect would report
            // false for the same state.
            if (!productFinishBuildings.Any(x => x.HasProductItem()) && generateFinishBuildings.Count() == 0)
            {
                var messages = this.descDef.staff.notInvokableMessages[0];
                GameUI.Instance.ShowAlertDialog(messages, () => { });
                building.PrepareActiveSkill();
				return;
			}

            user.GetFinishAllProductGenerateItemSkill(building, generateFinishBuildings, productFinishBuildings);
		}
    }
}
