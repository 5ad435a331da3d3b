/*
 * Defines the passive skill that raises the flat coin capacity of buildings in its area. It reads
 * its fields from a serialized dictionary and reports the stored value, rounded, as its coin
 * value, leaving the coin rate at the base default of zero.
 */
using UnityEngine;

namespace President.Models.Skills
{
	[StaticSerializable]
	[SubClass(PassiveSkillType.AREA_COLLECT_COIN_CAPACITY_UP)]
	public class AreaCollectCoinCapacityUpPassiveSkill : AreaCollectCoinCapacityPassiveSkill, IStaticSerializable

	{
		public AreaCollectCoinCapacityUpPassiveSkill()
		{
		}

		private static DicKey __m_skillParam = new DicKey("skillParam");

		private static DicKey __m_level = new DicKey("level");

		private static DicKey __m_DescDef = new DicKey("skillId");

		private static DicKey __m_condition = new DicKey("condition");

		private static DicKey __m_effectedBuildingType = new DicKey("effectedBuildingType");

		private static DicKey __m_description = new DicKey("description");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot __root = null;
			// skillParam, skillId and condition are entered with Push and read every time. level,
			// effectedBuildingType and description go through TryPush and keep their earlier
			// values when missing. A Pop closes each entered key.
			__root = dic.Push(__m_skillParam);
			m_skillParam = (AddSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(AddSkillParam), __root);
			dic.Pop();
			if (dic.TryPush(__m_level))
			{
				__root = dic;
				m_level = new XorInt(__root.intValue, ctx);
				dic.Pop();
			}
			__root = dic.Push(__m_DescDef);
			// When the skillId node is null, the definition reference is null.
			m_DescDef = !(__root).isNull ? new Def<President.Models.Defs.PassiveSkillDef>.Ref(new XorInt(__root.intValue, ctx)) : null;
			dic.Pop();
			__root = dic.Push(__m_condition);
			m_condition = (Condition)ObjSerializer.DeserializeObject(ctx, typeof(Condition), __root);
			dic.Pop();
			if (dic.TryPush(__m_effectedBuildingType))
			{
				__root = dic;
				m_effectedBuildingType = (EffectedBuildingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(EffectedBuildingType), __root);
				dic.Pop();
			}
			if (dic.TryPush(__m_description))
			{
				__root = dic;
				m_description = (President.Models.TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), __root);
				dic.Pop();
			}
		}
		public override int GetCoinValue()
		{
			// Rounds the stored value unchanged, so 12.4 gives 12.
			return Mathf.RoundToInt(skillParam.value);
		}
	}
}
