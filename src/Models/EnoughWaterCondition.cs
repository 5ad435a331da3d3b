/*
 * Condition met when no road-connected building is short of water, measured against a fixed target
 * of 1, so a current value of 1 means the target is reached. The first such short building also
 * serves as the placement target.
 */
using System.Linq;
using System.Xml.Serialization;

namespace President.Models
{
	[SubClass(ConditionType.ENOUGH_WATER)]
	[StaticSerializable]
	public class EnoughWaterCondition : TargetUserCondtion, IStaticSerializable, IPlacementCondition
	{
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
			if (dic.TryPush(__id))
			{
				__obj = dic;
				this.id = __obj.intValue;
				dic.Pop();
			}
			if (dic.TryPush(__m_value))
			{
				__obj = dic;
				this.m_value = new XorInt(__obj.intValue, ctx);
				dic.Pop();
			}
			if (dic.TryPush(__incrementable))
			{
				__obj = dic;
				this.incrementable = __obj.boolValue;
				dic.Pop();
			}
		}
		public override int GetTargetValue()
		{
			return 1;
		}
		public override int GetCurrentValue(UserModel user)
		{
			// Any() stops at the first short building, so the result is a 0/1 flag rather than a
			// count.
			if (user.buildings.GetShortWaterConnectedToRoadBuildings().Any<BuildingModel>())
			{
				return 0;
			}
			return 1;
		}
		public BuildingModel GetTarget(UserModel user)
		{
			// Returns null when every road-connected building has enough water.
			return user.buildings.GetShortWaterConnectedToRoadBuildings().FirstOrDefault<BuildingModel>();
		}
	}
}
