/*
 * Coin skill with a plain SkillParam. Invoke hands the building to the user model's
 * GetCoinActiveSkill, the description is filled from the parameter's value, and the skill reports
 * that it affects coins from target buildings.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.GET_COIN_BASE_BUILDING_RANK)]
	[StaticSerializable]
	public class GetCoinActiveSkill : DefalutBuildingActiveSkill, IStaticSerializable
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
			m_skillParam = (BuildingActiveSkill.SkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(BuildingActiveSkill.SkillParam), tempRoot);
			parent.Pop();
			tempRoot = parent.Push(__m_DescDef);
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		public override string GetDescription()
		{
			// The definition's description is a format string whose {0} receives skillParam.value;
			// for example "Earn {0}x" with a value of 3 gives "Earn 3x".
			return string.Format(descDef.description, skillParam.value);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.GetCoinActiveSkill(building);
		}

		public override bool isEffectCoinFromTargetBuildings
		{
			get { return true; }
		}
	}
}
