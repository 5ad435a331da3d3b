/*
 * Condition on the user's water rate, read as a percentage and checked against optional under,
 * over and equal thresholds. Each threshold defaults to -1, which marks it as unset.
 * GetCurrentValue uses under first (combined with over when over is also set), then over, then
 * equal. It returns 1 when the rate satisfies the chosen check and 0 otherwise, so the result acts
 * as a pass/fail flag.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.WATER)]
	public class WaterCondition : TargetUserCondtion, IStaticSerializable
	{
		private static DicKey __m_under = new DicKey("under");
		private static DicKey __m_over = new DicKey("over");
		private static DicKey __m_equal = new DicKey("equal");
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
			if (dic.TryPush(__m_under))
			{
				__obj = dic;
				this.m_under = new XorInt(__obj.intValue, ctx);
				dic.Pop();
			}
			if (dic.TryPush(__m_over))
			{
				__obj = dic;
				this.m_over = new XorInt(__obj.intValue, ctx);
				dic.Pop();
			}
			if (dic.TryPush(__m_equal))
			{
				__obj = dic;
				this.m_equal = new XorInt(__obj.intValue, ctx);
				dic.Pop();
			}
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
		/// Strict upper bound: the condition passes only when the percentage is below this value.
		/// -1 means the bound is unset.
		/// </summary>
		[OptionalAttribute]
		[SerializableField("under", "未満")]
		protected XorInt m_under = (XorInt)(-1);
		/// <summary>
		/// Strict lower bound. When under is also set, both bounds must hold.
		/// </summary>
		[OptionalAttribute]
		[SerializableField("over", "より大きい")]
		protected XorInt m_over = (XorInt)(-1);
		/// <summary>
		/// Consulted only when under and over are both unset.
		/// </summary>
		[OptionalAttribute]
		[SerializableField("equal", "イコール")]
		protected XorInt m_equal = (XorInt)(-1);
		public override string GetDescription()
		{
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_WATER), GetTargetValue());
		}
		public override string GetSkillDescription()
		{
			return string.Format(GameString.GetString(Common_msg.PASSIVESKILL_TRIGGER_WATER), GetTargetValue());
		}
		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Water02_A_001");
		}
		public override int GetCurrentValue(UserModel user)
		{
			// Scales the rate by 100 so that thresholds are whole percentages; for example, a rate
			// of 0.4 becomes 40.
			float rate = user.water.rate * 100f;
			// With under 60 and over 20, a rate of 40 passes both checks and returns 1. A rate of
			// exactly 20 fails the strict over check and returns 0.
			if ((int)this.m_under != -1)
			{
				if ((int)this.m_over != -1)
				{
					if (!this.isOver(rate))
					{
						return 0;
					}
				}
				if (this.isUnder(rate))
				{
					return 1;
				}
				return 0;
			}
			if ((int)this.m_over != -1)
			{
				if ((int)this.m_under != -1)
				{
					if (!this.isUnder(rate))
					{
						return 0;
					}
				}
				if (this.isOver(rate))
				{
					return 1;
				}
				return 0;
			}
			if ((int)this.m_equal != -1)
			{
				// Compares the int threshold with the float percentage. A rate of 30.2 therefore
				// does not equal 30, and the result is 0.
				if ((int)this.m_equal != rate)
				{
					return 0;
				}
				return 1;
			}
			// With no threshold set, the result is 0.
			return 0;
		}
		private bool isOver(float rate)
		{
			return (int)this.m_over < rate;
		}
		private bool isUnder(float rate)
		{
			return (int)this.m_under > rate;
		}
	}
}
