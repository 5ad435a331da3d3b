/*
 * Condition on the user's current population that passes when the population lies in an inclusive
 * range from min to max. It is reported as 0 or 1 against a fixed target of 1. min and max are
 * required keys read with Push, while id, value and incrementable are optional.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.PEOPLE_RANGE)]
	public class PeopleRangeCondition : TargetUserCondtion, IStaticSerializable
	{
		private static DicKey __m_min = new DicKey("min");
		private static DicKey __m_max = new DicKey("max");
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
			__obj = dic.Push(__m_min);
			this.m_min = new XorInt(__obj.intValue, ctx);
			dic.Pop();
			__obj = dic.Push(__m_max);
			this.m_max = new XorInt(__obj.intValue, ctx);
			dic.Pop();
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
		/// <summary>
		/// Inclusive lower bound, with no default value.
		/// </summary>
		[SerializableField("min")]
		protected XorInt m_min;
		public int min
		{
			get
			{
				return (int)this.m_min;
			}
		}
		/// <summary>
		/// Inclusive upper bound; -1 means there is no upper limit.
		/// </summary>
		[SerializableField("max")]
		protected XorInt m_max;
		public int max
		{
			get
			{
				return (int)this.m_max;
			}
		}
		public override string GetDescription()
		{
			// The text is formatted with the fixed target of 1, not with min or max.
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
			int currentPeople = user.population.currentPeople;
			// With min 10 and max 20, populations of 10 and 20 both pass and 21 fails. With max -1
			// and min 10, any population from 10 upward passes.
			if (this.max != -1)
			{
				if (this.min <= currentPeople && currentPeople <= this.max)
				{
					return 1;
				}
			}
			else
			{
				if (this.min <= currentPeople)
				{
					return 1;
				}
			}
			return 0;
		}
	}
}
