/*
 * Time-parameter skill whose invocation contracts a merchant for the building through the user
 * model. It reads its parameter, description reference and cool time from the keys "skillParam",
 * "skillId" and "coolTime", in that order.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.COLLECT_COIN_COMMERCIAL_LOGOUT)]
	[StaticSerializable]
	public class CollectCoinWhileLogout : TimeBuildingActiveSkill, IStaticSerializable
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
			m_skillParam = (TimeBuildingActiveSkill.TimeSkillParam)ObjSerializer.DeserializeImpl(ctx, typeof(TimeBuildingActiveSkill.TimeSkillParam), tempRoot);
			parent.Pop();
			tempRoot = parent.Push(__m_DescDef);
			// A null skillId yields a null description reference; any other value is wrapped in an
			// XorInt tied to the context.
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.ContractMerchant(building);
		}
	}
}
