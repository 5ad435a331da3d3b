/*
 * Mission condition of type FOLLOW whose progress never comes from user state: GetCurrentValue
 * always reports 0, and Deserialize fills only the shared id, value and incrementable fields, each
 * of which may be absent.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.FOLLOW)]
	public class FollowCondition : TargetUserCondtion, IStaticSerializable
	{
		/// <summary>
		/// These keys hide the inherited ones with new, so this class reads exactly the key names
		/// listed here.
		/// </summary>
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
			return string.Format(GameString.GetString (Message.Common_msg.MISSION_TRIGGER_FOLLOW));
		}

		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Approve01_A_001");

		}

		public override int GetCurrentValue (UserModel user)
		{
			return 0;
		}
	}
}
