/*
 * Lets an owner oppose a buyout aimed at their own building. IsInvocable allows this only while
 * the session's buyouts target the building and the building belongs to the invoker. Invoke then
 * looks up the latest buyout for that building and passes it to the user model's BuyoutOpposed.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models.Skills
{
	[SubClass(SkillType.PROTECT_BUYOUT)]
	[StaticSerializable]
	public class ProtecteBuildingBuyoutSelfSkill : DefalutBuildingActiveSkill, IStaticSerializable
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


		/// <summary>
		/// Returns BUILDING, unlike the other skills here that override this property and return
		/// NONE.
		/// </summary>
		public override SkillTargetType skillTargetType { get { return SkillTargetType.BUILDING; } }

		public override void Invoke(UserModel user, BuildingModel building)
		{
			var latestBuyout = Session.current.buyouts.GetLatestBuyoutModel(building);

			user.BuyoutOpposed(latestBuyout, building);
		}

		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			bool isTargeting = Session.current.buyouts.IsTargeting(building);

			// Both conditions must hold, so a building owned by someone else, or one not currently
			// targeted, makes the skill unusable.
			bool isSameUser = building.user.IsSameUser(invoker);


			return isTargeting && isSameUser;
		}
	}
}
