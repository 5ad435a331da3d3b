/*
 * Condition of type NEVER that can never be satisfied through its values: the current value is
 * fixed at 0 and the target at 1, whatever the deserialized value holds.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.NEVER)]
	public class NeverCondition : TargetUserCondtion, IStaticSerializable
	{
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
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
			return 0;
		}

		public override int GetTargetValue ()
		{
			// The target is fixed here instead of coming from the base class, so the deserialized
			// value has no effect on it.
			return 1;
		}
	}
}
