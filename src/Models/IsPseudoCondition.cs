/*
 * Condition of type IS_PSEUDO that reports value while Session.current.isPseudo is set and 0
 * otherwise; the user argument is not consulted, and deserialization reads only the optional
 * shared id, value and incrementable keys.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.IS_PSEUDO)]
	public class IsPseudoCondition : TargetUserCondtion, IStaticSerializable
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
			// The flag is read on each call, so the result follows the current session rather than
			// any state captured when the condition was loaded.
			return Session.current.isPseudo ? value : 0;
		}

	}
}
