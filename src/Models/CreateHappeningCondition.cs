/*
 * Condition whose progress is the number of buildings that currently carry a happening of one
 * type. The type comes from the required happeningType key; id, value and incrementable come from
 * optional keys.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

namespace President.Models
{
	[SubClass(ConditionType.CREATE_HAPPENING)]
	[StaticSerializable]
	public class CreateHappeningCondition : HappeningCondition, IStaticSerializable
	{
		private static DicKey __m_type = new DicKey("happeningType");
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
			// The happening type is pushed without checking that it exists. The remaining keys are
			// optional and leave their fields untouched when absent.
			__obj = dic.Push(__m_type);
			this.m_type = (President.Models.Defs.HappeningType)((int)ObjSerializer.DeserializeEnum(ctx, typeof(President.Models.Defs.HappeningType), __obj));
			dic.Pop();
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
		public override int GetCurrentValue(UserModel user)
		{
			// Counts only matching happenings that are present now. For example, three buildings
			// with a matching happening and one with another type give 3.
			return user.buildings.HasHappening().Count((BuildingModel x) => x.happening.type == this.type);
		}
	}
}
