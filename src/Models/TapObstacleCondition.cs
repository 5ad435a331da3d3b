/*
 * Condition of type TAP_OBSTACLE whose progress is read live from the user's missions model rather
 * than stored in the condition; only the optional shared keys are deserialized.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.TAP_OBSTACLE)]
	public class TapObstacleCondition : TargetUserCondtion, IStaticSerializable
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
			// The count is returned as it is; nothing here caps it at the target or multiplies it
			// by value.
			return user.missions.GetSelectedObstacleCount();
		}
	}
}
