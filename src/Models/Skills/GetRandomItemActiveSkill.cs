/*
 * Active skill that grants random items through UserModel.GetRandomItemSkill and is marked
 * unavailable to NPCs. Only in multiplayer does it check inventory space. There, HasEffect and
 * Invoke both compare capacity with the current item count plus the parameter value.
 */
using UnityEngine;
using System;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// ランダムアイテムGETアクティブスキル
	/// </summary>
	[SubClass(SkillType.GET_RANDOM_ITEM)]
	[StaticSerializable, Serializable]
	public class GetRandomItemActiveSkill : BuildingActiveSkill
	{
		[Serializable]
		public class BuildingsSkillParam
		{
			[SerializableField("value", "ランダム個数表示用")]
			protected XorInt m_value;
			/// <summary>
			/// value is used here only for the description and the multiplayer space check.
			/// </summary>
			public int value{get{ return (int)m_value;}}
		}
		[SerializableField("skillParam", "アクティブスキルパラメーター")]
		protected BuildingsSkillParam m_skillParam;
		public BuildingsSkillParam skillParam
		{
			get{ return m_skillParam; }
		}
		public override bool availableForNpc { get { return false; } }
        public override string GetDescription()
        {
            return string.Format(descDef.description,skillParam.value);
        }

		public override SkillTargetType skillTargetType
		{
			get{ return SkillTargetType.NONE; }
		}

		public override bool HasEffect(UserModel user, BuildingModel building)
		{
			if(Session.current.isMulti)
			{
				// Returns false when the items would overflow. With capacity 50, 48 held and value
				// 3, the test 50 < 51 is true, so there is no effect; with 47 held, the items fit
				// exactly.
				if(user.items.capacity < skillParam.value + user.items.GetCount())
				{
					return false;
				}
				return true;
			}
			return true;
		}
		
		public override void Invoke(UserModel user, BuildingModel building)
		{
			if(Session.current.isMulti)
			{
				if(user.items.capacity < skillParam.value + user.items.GetCount())
				{
					// Too little space does not block the skill: the first callback still runs
					// GetRandomItemSkill, while the second returns the building through
					// PrepareActiveSkill.
					GameUI.Instance.ShowConfirmPanel(descDef.staff.notInvokableMessages[0]
						, () => { user.GetRandomItemSkill(building); }
						, () => { building.PrepareActiveSkill();}
					);
				}
				else
				{
					user.GetRandomItemSkill(building);
				}
			}
			else
			{//シングルプレイ
				// Single play skips the capacity check entirely.
				user.GetRandomItemSkill(building);
			}
		}
	}
}
