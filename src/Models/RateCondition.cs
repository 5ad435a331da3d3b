/*
 * Condition of type RATE that succeeds at random: each evaluation rolls a fresh number and reports
 * 1 or 0 against the required rate key, so repeated checks of the same state can disagree.
 */
using System;

namespace President.Models
{
	[SubClass(ConditionType.RATE), StaticSerializable]
	public class RateCondition : TargetUserCondtion, IStaticSerializable
	{
		[SerializableField("rate")]
		protected XorInt m_rate;
		
		static new DicKey __m_rate = new DicKey("rate");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			elem = dic.Push(__m_rate);
			m_rate = new XorInt(elem.intValue, ctx);
			dic.Pop();
			if(dic.TryPush(__id)) {
				elem = dic;
				id = elem.intValue;
				dic.Pop();
			}
			if(dic.TryPush(__m_value)) {
				elem = dic;
				m_value = new XorInt(elem.intValue, ctx);
				dic.Pop();
			}
			if(dic.TryPush(__incrementable)) {
				elem = dic;
				incrementable = elem.boolValue;
				dic.Pop();
			}
		}

		public int rate
		{
			get
			{
				return (int)m_rate;
			}
		}

		public override string GetDescription ()
		{
			return string.Empty;
		}

		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Present01_A_001");
		}

		public override int GetCurrentValue (UserModel user)
		{
			// Unity's integer Random.Range excludes the maximum, so the roll is 0 to 99. The
			// result is 1 when the roll is at most rate: rate 30 succeeds for 31 of 100 rolls,
			// rate 99 or more always succeeds and a negative rate never does.
			return UnityEngine.Random.Range (0, 100) > rate ? 0 : 1;
		}
	}
}
