/*
 * Condition that checks whether the user's coins are below the configured value, measured against
 * a fixed target of 0. Its id, value and incrementable flag come from optional keys.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[SubClass(ConditionType.SHORTAGE_COIN)]
	[StaticSerializable]
	public class LessCoinCondition : TargetUserCondtion, IStaticSerializable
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
			return 0;
		}
		public override int GetCurrentValue(UserModel user)
		{
			// Returns 1 when coins are strictly below value and -1 otherwise. For example, with
			// value 100, 99 coins give 1 and 100 coins give -1.
			if (user.coin < this.value)
			{
				return 1;
			}
			return -1;
		}
	}
}
