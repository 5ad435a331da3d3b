/*
 * Scores a building 1 when its people rate, scaled to a percentage, is at least value, and 0
 * otherwise; the target is fixed at 1.
 */
namespace President.Models
{
	[StaticSerializable][SubClass(ConditionType.HAS_OVER_PEOPLE_RATE)]
	public partial class BuildingHasOverPeopleRate : TargetBuildingCondtion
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
			// 条件よりも提供人口が低い場合は意味無し
			if ((model.peopleRate * 100f) < this.value) return 0; 
			
			// Example: peopleRate 0.8 with value 75 gives 80, which is not below 75, so the result
			// is 1.
			return 1; 
		}
	}
}
