/*
 * Defines the condition registered under BUYOUT. It loads its id, value and incrementable flag
 * from a deserialization tree. It reports a current value of 1 for every user and shows
 * coin-themed text and a coin icon.
 */
using System.Xml.Serialization;
using Message;

namespace President.Models
{
	[SubClass(ConditionType.BUYOUT)]
	[StaticSerializable]
	public class BuyoutCondition : TargetUserCondtion, IStaticSerializable
	{
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		/// <summary>
		/// Each key is optional, so a missing one leaves its field at its current value. Every
		/// successful TryPush is paired with a Pop so that the next key is looked up from the
		/// parent node.
		/// </summary>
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
		public override string GetDescription()
		{
			return string.Format(GameString.GetString(Common_msg.MISSION_TRIGGER_COIN), GetTargetValue());
		}
		public override SpriteRepresentation GetIcon()
		{
			return SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001");
		}
		/// <summary>
		/// The user is ignored, so progress never depends on user state.
		/// </summary>
		public override int GetCurrentValue(UserModel user)
		{
			return 1;
		}
	}
}
