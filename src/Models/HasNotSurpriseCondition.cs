/*
 * Condition of type HAS_NOT_SURPRISE, the inverse of HasSupriseCondition: it reads a required
 * surprise type plus the optional shared fields, and reports value unless the session currently
 * holds a surprise of that type.
 */
namespace President.Models
{
	[StaticSerializable, SubClass(ConditionType.HAS_NOT_SURPRISE)]
	public class HasNotSurpriseCondition : TargetUserCondtion, IStaticSerializable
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
			var surprise = user.session.surprise;
			var grid = user.session.surpriseObject;
			// A non-null surpriseObject marks an active surprise, and only then is surprise.type
			// consulted; a different type still counts as met. Example: configured type A with an
			// active surprise of type B returns value, while an active surprise of type A returns
			// 0.
			if(grid != null)
				return surprise.type != type ? value : 0;
				
			return value;
		}
	}
}
