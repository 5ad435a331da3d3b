/*
 * Derives from the untyped Condition base, so it has no current value, and it reports that it
 * affects no building.
 */
namespace President.Models
{
	[SubClass(ConditionType.NOT_IMPLEMENTED)][StaticSerializable]
	public partial class NotImplementedCondition : Condition
	{
		/// <summary>
		/// IBuildingEffect に効果等を及ぼし得る場合に true を返す(UIは止まるのでコストは高くても良い)
		/// </summary>
		public override bool IsEffected(BuildingModel self, BuildingModel target)
		{
			return false;
		}
	}
}
