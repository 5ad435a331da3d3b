/*
 * Time-parameter building skill that acts on a chosen rectangle. Deserialize fills the skill
 * parameter, description reference and cool time from fixed keys. InvokeArea hands the building
 * and area to the user model's AreaBuildingBoostCoin, and IsSetArea decides whether the rectangle
 * may be chosen.
 */
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.BOOST_COIN_COMMERCIAL)]
	[StaticSerializable]
	public class AreaBuildingBoostCoinSkill : TimeBuildingActiveSkill, IStaticSerializable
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
			// A null skillId leaves the description reference null; any other value is wrapped in
			// an XorInt built with the serialization context.
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		/// <summary>
		/// Does nothing; this skill takes effect only through InvokeArea.
		/// </summary>
		public override void Invoke(UserModel user, BuildingModel building)
		{
		}

		public override void InvokeArea(UserModel self, BuildingModel building, RectArea area)
		{
			self.AreaBuildingBoostCoin(building, area);
		}

		public override bool IsSetArea(RectArea area)
		{
			UserModel user = Session.current.user;

			// Beyond the base check, at least one of the current session user's buildings must lie
			// wholly inside the area and be a coin supplier.
			return base.IsSetArea(area)
				&& user.buildings.userBuildings[user].Any(x => area.IsSuperSetOf(x.GetArea()) && x.IsCoinSupplier());
		}
	}
}
