/*
 * Condition of type HAS_HAPPENING that is met while any of the user's buildings carries a
 * happening of the configured type. Deserialize reads the happening type with Push rather than
 * TryPush, so it is handled as a required key. The id, value and incrementable keys are optional
 * and leave their fields unchanged when missing.
 */
using System.Linq;

namespace President.Models
{
	[SubClass(ConditionType.HAS_HAPPENING), StaticSerializable]
	public class HasHappeningCondition : TargetUserCondtion, IStaticSerializable
	{
		[SerializableField("happeningType")]
		protected Defs.HappeningType m_type;


		static new DicKey __m_type = new DicKey("happeningType");
		static new DicKey __id = new DicKey("id");
		static new DicKey __m_value = new DicKey("value");
		static new DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot elem = null;
			elem = dic.Push(__m_type);
			m_type = (Defs.HappeningType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(Defs.HappeningType), elem); 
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

		public Defs.HappeningType type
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
			// Reports the whole value as soon as one matching building happening exists, otherwise
			// 0; how many buildings match does not change the result.
			return user.buildings.HasHappening ().Where (x => x.happening.type == type).Any () ? value : 0;
		}
	}
}
