/*
 * Condition that passes when the user's current population is at or below value. It is reported as
 * 0 or 1 against a fixed target of 1 and shows population-themed text and icon. Its id, value and
 * incrementable flag come from optional keys.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[SubClass(ConditionType.UNDER_VALUE_POPULATION)]
	[StaticSerializable]
	public class UnderValuePopulationCondition : TargetUserCondtion, IStaticSerializable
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
			// The text is formatted with the fixed target of 1, not with value.
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_PEOPLE), GetTargetValue());
		}
		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001");
		}
		public override int GetTargetValue()
		{
			return 1;
		}
		public override int GetCurrentValue(UserModel user)
		{
			// The comparison is inclusive: with value 50, a population of 50 gives 1 and 51 gives
			// 0.
			if (user.population.currentPeople <= (int)this.value)
			{
				return 1;
			}
			return 0;
		}
	}
}
