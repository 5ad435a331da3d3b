/*
 * Condition met when the combined count of road-connected buildings short of power and short of
 * water reaches value. It is reported as a 0/1 flag against a fixed target of 1.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[SubClass(ConditionType.SHORTAGE_RESOURCES)]
	[StaticSerializable]
	public class LessResourcesCondition : TargetUserCondtion, IStaticSerializable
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
			// The two counts are added, so a building that appears in both lists contributes 2.
			// For example, with value 3, two power-short buildings and one water-short building
			// give 1.
			if (user.buildings.GetShortPowerConnectedToRoadBuildings().Count() + user.buildings.GetShortWaterConnectedToRoadBuildings().Count() < (int)this.value)
			{
				return 0;
			}
			return 1;
		}
	}
}
