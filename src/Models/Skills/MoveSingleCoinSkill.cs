/*
 * Skill with a plain SkillParam whose invocation asks the HTTP manager singleton for a single
 * coin, passing the private GetSingleCoin method as the callback for the returned
 * SingleCoinRequestModel.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.MOVE_COIN_FROM_SINGLE)]
	[StaticSerializable]
	public class MoveSingleCoinSkill : DefalutBuildingActiveSkill, IStaticSerializable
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
			// A null skillId yields a null description reference; other values are wrapped in an
			// XorInt together with the context.
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		private BuildingModel m_building;

		public override void Invoke(UserModel user, BuildingModel building)
		{
			// Neither argument is used; the request carries only the callback.
			Singleton<HttpManager>.Instance.GetSingleCoin(GetSingleCoin);
		}

		private void GetSingleCoin(SingleCoinRequestModel actions)
		{

		}
	}
}
