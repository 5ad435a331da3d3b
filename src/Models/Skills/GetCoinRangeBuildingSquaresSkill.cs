/*
 * Active skill that targets people-supplying buildings in the owning building's effect area and
 * delegates the payout to UserModel.GetCoinRangeSquare. HasEffect looks for an available building
 * that passes IsPeopleSupplier and overlaps that area. Invoke proceeds only when one exists, and
 * otherwise alerts and calls PrepareActiveSkill. isEffectCoinFromTargetBuildings reports true.
 */
using UnityEngine;
using System.Linq;
using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 住宅スキル
	/// </summary>
	[SubClass(SkillType.GET_COIN_RANGE_HOUSE_SQUARES)]
	[StaticSerializable, Serializable]
	public class GetCoinRangeBuildingSquaresSkill : BuildingActiveSkill
	{
		[Serializable]
		public class BuildingsSkillParam
		{
			[SerializableField("value", "加速倍率")]
			protected XorFloat m_value;
			public float value
			{
				get{ return (float)m_value; }
			}
		}

		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam
		{
			get{ return m_skillParam; }
		}

		public override string GetDescription()
		{
			// value, read from XorFloat as a float, fills {0} with default float formatting.
			return string.Format(descDef.description, skillParam.value);
		}

        public override bool HasEffect(UserModel user, BuildingModel building)
		{
            // When IsCompatibleWith(101) holds, every building in user.buildings is scanned;
            // otherwise only the list stored for this user in userBuildings.
            var buildings = VersionContext.IsCompatibleWith(101) ?
                user.buildings.ToList() : 
                user.buildings.userBuildings[user].ToList();
            // Available() narrows the list before the supplier and area tests. Unlike the
            // building-type skill, the owning building is not excluded here.
            var targets = buildings.Available()
				.Where(x => x.IsPeopleSupplier())
				.Where(x => building.GetEffectArea().IsCollided(x.GetArea()));
			return targets.Any();
		}

		public override void Invoke(UserModel user, BuildingModel building)
		{
			if (HasEffect(user, building) == false)
			{
				var message = descDef.staff.notInvokableMessages[0];
				GameUI.Instance.ShowAlertDialog(message, () => {});
				building.PrepareActiveSkill();
				return;
			}
			user.GetCoinRangeSquare(building);
		}

		/// <summary>
		/// Always invocable, regardless of session mode.
		/// </summary>
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			return true;
		}

		public override bool isEffectCoinFromTargetBuildings
		{
			get{ return true; }
		}
	}

}
