/*
 * Skill that takes a BuildingSkillParam, so its data may carry an optional building id. Invoke
 * passes the building to the user model's GetCoinNumberOfCommercial, and skillTargetType is NONE.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.GET_COIN_NUMBER_OF_COMMERCIAL)]
	[StaticSerializable]
	public class GetCoinNumberOfCommercialSkill : TargetBuildingActiveSkill, IStaticSerializable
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
			// The parameter is read as TargetBuildingActiveSkill.BuildingSkillParam, the field
			// type declared in the base class; an object of an unrelated type would make this cast
			// throw.
			m_skillParam = (TargetBuildingActiveSkill.BuildingSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TargetBuildingActiveSkill.BuildingSkillParam), tempRoot);
			parent.Pop();
			tempRoot = parent.Push(__m_DescDef);
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		/// <summary>
		/// Adds no check of its own; whether the skill may run is left to the inherited
		/// IsInvocable.
		/// </summary>
		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.GetCoinNumberOfCommercial(building);
		}
	}
}
