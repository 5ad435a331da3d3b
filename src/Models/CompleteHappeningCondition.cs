/*
 * Condition on one happening type, read from the required happeningType key. It counts as met once
 * no building carries a happening of that type. As a placement condition it also offers a building
 * with a happening as its target.
 */
using System.Linq;
using System.Xml.Serialization;

namespace President.Models
{
	[StaticSerializable]
	[SubClass(ConditionType.COMPLETE_HAPPENING)]
	public class CompleteHappeningCondition : HappeningCondition, IStaticSerializable, IPlacementCondition
	{
		private static DicKey __m_type = new DicKey("happeningType");
		private static DicKey __id = new DicKey("id");
		private static DicKey __m_value = new DicKey("value");
		private static DicKey __incrementable = new DicKey("incrementable");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __obj = null;
			// happeningType is read with Push rather than TryPush, so it is read without checking
			// that it exists. It is converted to the enum through its int value.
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
			// Returns 0 while any building still has a happening of this type, and the configured
			// value otherwise. For example, with value 1 and no matching happening left, the
			// result is 1.
			if (user.buildings.HasHappening().Any((BuildingModel x) => x.happening.type == this.type))
			{
				return 0;
			}
			return (int)this.value;
		}
		public BuildingModel GetTarget(UserModel user)
		{
			// Takes the first building with a happening of any type, not only this condition's
			// type. The result is null when no building has one.
			return user.buildings.HasHappening().FirstOrDefault<BuildingModel>();
		}
	}
}
