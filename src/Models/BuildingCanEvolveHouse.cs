/*
 * Scores a building 1 only when its people rate, as a percentage, reaches value and the building's
 * user can get a promotion; the target is fixed at 1.
 */
namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.CAN_EVOLVE_HOUSE)]
	public partial class BuildingCanEvolveHouse : TargetBuildingCondtion
	{
		/// <summary>
		/// 説明文を返す
		/// </summary>
		public override string GetDescription()
		{
			return string.Format(
				GameString.GetString(Message.Common_msg.MISSION_TRIGGER_PEOPLE),
				this.GetTargetValue()
			);
		}
		

		/// <summary>
		/// 目標値を返す
		/// </summary>
		public override int GetTargetValue()
		{
			return 1;
		}

		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public override int GetCurrentValue(BuildingModel model)
		{
			// The user comes from the current session. A null user is treated as not promotable,
			// so the result is 0. Example: peopleRate 0.45 with value 50 gives 45, which is below
			// 50, so 0.
			var user = model.user.GetValue(Session.current);

			// 条件よりも提供人口が低い場合は意味無し
			if ((model.peopleRate * 100f) < this.value) return 0; 

			// 条件パーセントのスキル効果がかかっていて CanGetPromotion が true なら OK
			if (user != null && model.CanGetPromotion(user))
			{
				return 1;
			}
			
			return 0; 
		}
	}
}
