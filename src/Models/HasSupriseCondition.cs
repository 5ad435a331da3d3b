/*
 * Condition of type HAS_SURPRISE that reports value only while the session has an active surprise
 * of the configured type; the surprise type key is required, and the id, value and incrementable
 * keys are optional.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.HAS_SURPRISE)]
	public class HasSupriseCondition : TargetUserCondtion, IStaticSerializable
	{
		[SerializableField("surpriseType")]
		protected SurpriseModel.Type m_type;

		static new DicKey __m_type = new DicKey("surpriseType");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			elem = dic.Push(__m_type);
			m_type = (SurpriseModel.Type)(int)ObjSerializer.DeserializeEnum(ctx, typeof(SurpriseModel.Type), elem); 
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
		
		public SurpriseModel.Type type
		{
			get
			{
				return m_type;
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
			var grid = user.session.surpriseObject;
			// surprise.type is read only after surpriseObject is known to be non-null, so with no
			// active surprise the configured type is never compared.
			if(grid != null)
				return user.session.surprise.type != type ? 0 : value;
				
			// No active surprise object means there is nothing to match, so the condition reports
			// 0.
			return 0;
		}

	}
}
