/*
 * Picks a random 2 by 2 rectangle for a meteorite. Invoke searches the user's buildable area while
 * avoiding the session's inviolable areas, then hands the result and the building to the user
 * model's RandomMeteorite. IsInvocable refuses while any meteorite ability exists in the session.
 */
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.CREATE_METEORITE)]
	[StaticSerializable]
	public class RandomMeteoriteSkill : TimeBuildingActiveSkill, IStaticSerializable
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

		public override void Invoke(UserModel user, BuildingModel building)
		{
			// The rectangle size, 2 by 2, passed to GetRandomArea.
			UnityEngine.Vector2 targetArea = new UnityEngine.Vector2(2,2);

			RectArea buildableArea = user.buildings.buildableArea;

			var inviolableAreas = Session.current.inviolableAreas;

			// Only the rect of each inviolable area is passed, as exclusions for the random
			// placement.
			RectArea meteoriteArea = RectArea.GetRandomArea(targetArea, buildableArea, inviolableAreas.Select(x => x.rect));

			user.RandomMeteorite (building, meteoriteArea);
		}

		public override bool IsInvocable(UserModel user, BuildingModel building)
		{
			// 流星がいたらアビリティが買えないもの
			var meteoList = Session.current.abilities.OfType<MeteoriteAbilityModel>();
			// With one or more MeteoriteAbilityModel entries present this returns false, and with
			// none it returns true.
			return !meteoList.Any();
		}

	}
}
