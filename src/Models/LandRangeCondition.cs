/*
 * Condition whose progress is the width plus the height of the user's land range. It loads its id,
 * value and incrementable flag from optional keys.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[SubClass(ConditionType.LAND_RANGE)]
	[StaticSerializable]
	public class LandRangeCondition : TargetUserCondtion, IStaticSerializable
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
		public override string GetDescription()
		{
			// The description is a fixed message and does not include the target.
			return GameString.GetString(Common_msg.MISSION_TRIGGER_LAND_RANGE);
		}
		public override int GetCurrentValue(UserModel user)
		{
			// This is a sum of the sides, not an area; for example, a 10 by 6 range gives 16.
			RectArea current = user.area.range;
			return current.width + user.area.range.height;
		}
	}
}
