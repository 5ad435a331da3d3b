/*
 * Two coin skills that scale with a head count. GetCoinTotalPeopleSkill counts the invoker's
 * current population. CollectTaxSkill keeps the description and IsInvocable of its base but counts
 * the team's current people and sends Invoke to CollectTax. Because IsInvocable calls the virtual
 * GetCollectableCoins, the subclass's count is the one checked.
 */
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.GET_COIN_TOTAL_PEOPLE)]
	[StaticSerializable]
	public class GetCoinTotalPeopleSkill : DefalutBuildingActiveSkill, IStaticSerializable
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
			return string.Format(descDef.description, skillParam.value);
		}

		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.GetCoinTotalPeople(building);
		}

		/// <summary>
		/// Virtual so that a subclass can change what is counted; here the count is the invoker's
		/// current population.
		/// </summary>
		public virtual int GetCollectableCoins(UserModel invoker)
		{
			return invoker.population.currentPeople;
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// Invocable only when the count is positive: a population of 0 blocks the skill and a
			// population of 1 allows it.
			return GetCollectableCoins(invoker) > 0;
		}
	}

	[SubClass(SkillType.COLLECT_TAX)]
	[StaticSerializable]
	public class CollectTaxSkill : GetCoinTotalPeopleSkill, IStaticSerializable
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


		public override void Invoke(UserModel user, BuildingModel building)
		{
			user.CollectTax(building);
		}

		/// <summary>
		/// Counts the team's current people through TeamModel instead of the invoker's own
		/// population, which also changes the result of the inherited IsInvocable.
		/// </summary>
		public override int GetCollectableCoins(UserModel invoker)
		{
			return TeamModel.GetCurrentPeople(invoker);
		}

		/// <summary>
		/// Reports an effect on coins from target buildings; the base class leaves this property to
		/// its inherited value.
		/// </summary>
		public override bool isEffectCoinFromTargetBuildings
		{
			get { return true; }
		}
	}
}
