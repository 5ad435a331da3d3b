/*
 * Condition whose progress is the user's current level, shown with the population icon. Its id,
 * value and incrementable flag come from optional keys.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[SubClass(ConditionType.LEVEL)]
	[StaticSerializable]
	public class LevelCondition : TargetUserCondtion, IStaticSerializable
	{
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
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
		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001");
		}
		public override int GetCurrentValue(UserModel user)
		{
			// The level's value is returned directly as progress, so each level gained raises it
			// by one.
			return (int)user.level.value;
		}
	}
}
