using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// 建物買収時間短縮スキル
	/// </summary>
	[SubClass(SkillType.BOOST_BUYOUT_COMPLETE)]
	[StaticSerializable]
	public class BoostBuildingBuyoutSelfSkill : DefalutBuildingActiveSkill
	{
		/// <summary>
		/// スキルの種類
		/// </summary>
		public override SkillTargetType skillTargetType
		{
			get {return SkillTargetType.BUILDING;}
		}
		
		/// <summary>
		/// アクティブスキル発動
		/// </summary>
		/// <param name="user">発動者</param>
		/// <param name="building">対象建物</param>
		public override void Invoke (UserModel user, BuildingModel building)
		{
			// The latest unfinished buyout of this building run by one of the user's suppliers is the
			// one that gets hurried.
			var suppliers = user.buildings.buyoutSuppliers[user];
			var buyout = Session.current.buyouts
			                 .Where(b => !b.isFinish && b.targetHash != null && b.targetHash.hash == building.hash && suppliers.Any(x => b.IsOwned(x)))
			                 .OrderBy(b => b.startedAt).LastOrDefault();
			user.BoostBuyoutComplete(building, buyout);
		}
		
		/// <summary>
		/// 発動出来るか判定
		/// </summary>
		/// <param name="invoker">発動者</param>
		/// <param name="building">対象建物</param>
		/// <returns>The invocables.</returns>
		public override bool IsInvocable(UserModel invoker, BuildingModel building)
		{
			// True only when one of the invoker's buyout suppliers has a buyout in progress whose
			// target hash equals this building's hash.
			return invoker.buildings.buyoutSuppliers[invoker]
			              .Where(x => Session.current.buyouts.IsBuyouting(x))
			              .Any(x => Session.current.buyouts.Any(b => !b.isFinish && b.IsOwned(x) && b.targetHash != null && building.hash == b.targetHash.hash)); 
		}
	}
}
