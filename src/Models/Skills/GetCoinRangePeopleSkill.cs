/*
 * Skill with a BuildingSkillParam that, when invoked, hands the building to the user model's
 * GetCoinRangePeople. It declares no target type and reads its fields from "skillParam", "skillId"
 * and "coolTime".
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.GET_COIN_RANGE_PEOPLE)]
	[StaticSerializable]
	public class GetCoinRangePeopleSkill : TargetBuildingActiveSkill, IStaticSerializable
	{
		static DicKey __m_skillParam = new DicKey("skillParam");
		static DicKey __m_DescDef = new DicKey("skillId");
		static DicKey __m_coolTime = new DicKey("coolTime");

		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot parent)
		{
			// tempRootをつくる
			IDeserializationRoot tempRoot;

			// Get 値をパースする
			tempRoot = parent.Push(__m_skillParam);
			m_skillParam = (TargetBuildingActiveSkill.BuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TargetBuildingActiveSkill.BuildingSkillParam), tempRoot);
			parent.Pop();
			tempRoot = parent.Push(__m_DescDef);
			// A null skillId gives a null description reference; otherwise the int is wrapped in
			// an XorInt built with the context.
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.GetCoinRangePeople(building);
		}
	}
}
