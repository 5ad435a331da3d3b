/*
 * Time-parameter skill that applies to a chosen rectangle through the user model's
 * SetChangeBuyoutArea. It reads its fields from the same three keys as the other time skills, and
 * IsSetArea rejects any rectangle that touches an inviolable area.
 */
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.INCREASE_BUYOUT_COIN)]
	[StaticSerializable]
	public class ChangeBuyoutcoinRangeSkill : TimeBuildingActiveSkill, IStaticSerializable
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
			m_DescDef = tempRoot.isNull ? null : new Def<ActiveSkillDef>.Ref( new XorInt(tempRoot.intValue, ctx));
			parent.Pop();
			tempRoot = parent.Push(__m_coolTime);
			m_coolTime = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), tempRoot);
			parent.Pop();

		}


		public override SkillTargetType skillTargetType { get { return SkillTargetType.NONE; } }

		/// <summary>
		/// Left empty; this skill takes effect only through InvokeArea.
		/// </summary>
		public override void Invoke(UserModel user, BuildingModel building)
		{

		}

		public override void InvokeArea(UserModel self, BuildingModel building, RectArea area)
		{
			self.SetChangeBuyoutArea(building, area);
		}

		public override bool IsSetArea(RectArea area)
		{
			// The area is accepted only if the base check passes and it collides with none of the
			// current session's inviolable areas, so overlapping even one of them rejects it.
			return base.IsSetArea(area)
				&& !Session.current.inviolableAreas.Any(x => x.rect.IsCollided(area));
		}
	}
}
