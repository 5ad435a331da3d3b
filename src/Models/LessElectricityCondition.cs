/*
 * Condition met when at least value road-connected buildings are short of power. It is reported as
 * a 0/1 flag against a fixed target of 1 and loads its fields from optional keys.
 */
using System.Linq;
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.SHORTAGE_ELECTRICITY)]
	public class LessElectricityCondition : TargetUserCondtion, IStaticSerializable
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
			// With value 2, one short building gives 0 and two or more give 1. A value of 0 or
			// below gives 1 even with no short buildings.
			if (user.buildings.GetShortPowerConnectedToRoadBuildings().Count() < (int)this.value)
			{
				return 0;
			}
			return 1;
		}
	}
}
