/*
 * Uses the user's current population as the current value, with value as the target. It also
 * supplies the mission text, the skill text and an icon for this condition.
 */
using System;

using C = Message.Common_msg;
using SystemString = System.String;

namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.PEOPLE)]
	public partial class PeopleCondition : TargetUserCondtion
	{
		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{
			return string.Format(
				GameString.GetString(C.MISSION_TRIGGER_PEOPLE), 
				this.GetTargetValue()
			);
		}
		
		/// <summary>
		/// スキル報酬で使われるコンディションの文言
		/// </summary>
		public override string GetSkillDescription()
		{
			// Unlike the coin and gold conditions, this skill text is not passed through
			// AddPlural.
			return string.Format(
				GameString.GetString(C.PASSIVESKILL_TRIGGER_PEOPLE),
				this.GetTargetValue()
			);
		}
		
		/// <summary>
		/// 条件説明のためのアイコンを返す
		/// </summary>
		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001");
		}

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			// The base class IsValid treats the condition as met once the current population is at
			// least value, unless it is incrementable and a progress record is supplied.
			return user.population.currentPeople;
		}
	}
}
