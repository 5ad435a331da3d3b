/*
 * Condition of type TRAVEL tied to another user through a required user relationship and an
 * optional isComplete flag. Its current value is fixed at 0 and the flag alone sets the target, so
 * the outcome depends on that flag rather than on live user state.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.TRAVEL)]
	public class TravelCondition : TargetUserCondtion, IStaticSerializable
	{
		[SerializableField("user")]
		protected UserRelationshipModel m_user;

		[SerializableField("isComplete"), Optional]
		protected bool m_isComplete;


		static new DicKey __m_user = new DicKey("user");
		static new DicKey __m_isComplete = new DicKey("isComplete");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			elem = dic.Push(__m_user);
			// The user relationship is read with Push and the general deserializer, so it is
			// handled as a required nested object.
			m_user = (UserRelationshipModel)ObjSerializer.DeserializeImpl(ctx, typeof(UserRelationshipModel), elem);
			dic.Pop();
			if(dic.TryPush(__m_isComplete)) {
				elem = dic;
				m_isComplete = elem.boolValue;
				dic.Pop();
			}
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

		public UserRelationshipModel user
		{
			get
			{
				return m_user;
			}
		}

		public bool isComplete
		{
			get
			{
				return m_isComplete;
			}
		}
		
		public override string GetDescription ()
		{
			return GameString.GetString(Message.Common_msg.MISSION_TRIGGER_SURPRISE);
		}
		
		public override SpriteRepresentation GetIcon ()
		{
			return SpriteRepresentation.UI ("CB_UI_Icon_Traveler_A_001");
		}
		
		public override int GetCurrentValue (UserModel user)
		{
			return 0;
		}

		public override int GetTargetValue ()
		{
			// A completed travel sets the target to 0, which equals the fixed current value;
			// otherwise the target is 1.
			return m_isComplete ? 0 : 1;
		}
	}
}
