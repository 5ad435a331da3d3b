/*
 * Uses the user's gold as the current value, with value as the target. It also supplies the
 * mission text, the skill text and an icon for this condition.
 */
using System;

using C = Message.Common_msg;
using SystemString = System.String;

namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.GOLD)]
	public partial class GoldCondition : TargetUserCondtion
	{
		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{
			return string.Format(
				GameString.GetString(C.MISSION_TRIGGER_GOLD), 
				this.GetTargetValue()
			);
		}
		
		/// <summary>
		/// スキル報酬で使われるコンディションの文言
		/// </summary>
		public override string GetSkillDescription()
		{
			// The target value is inserted into the text and is also passed to AddPlural on the
			// formatted result.
			return string.Format(
				GameString.GetString(C.PASSIVESKILL_TRIGGER_GOLD),
				this.GetTargetValue()
			).AddPlural(this.GetTargetValue());
		}
		
		/// <summary>
		/// 条件説明のためのアイコンを返す
		/// </summary>
		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Cash01_A_001");
		}

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			// The base class IsValid treats the condition as met once gold is at least value,
			// unless it is incrementable and a progress record is supplied.
			return user.gold;
		}
	}
}
