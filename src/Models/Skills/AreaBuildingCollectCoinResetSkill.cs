/*
 * Area-targeted skill whose work is done by InvokeArea, which passes the chosen rectangle to the
 * user's AreaBuildingResetCoin; plain Invoke does nothing. IsSetArea accepts a rectangle only if
 * the base check passes, it fully contains a completed coin-supplying building owned by another
 * user, and it overlaps no inviolable area.
 */
using System.Linq;
using President.Models.Defs;

namespace President.Models.Skills
{
	/// <summary>
	/// エリア建造物金貨回収リセットスキル
	/// </summary>
	[SubClass(SkillType.RESET_COLLECT_COIN_COMMERCIAL)]
	[StaticSerializable]
	public class AreaBuildingCollectCoinResetSkill : DefalutBuildingActiveSkill
	{
		public override SkillTargetType skillTargetType
		{ 
			get { return SkillTargetType.NONE; } 
		}
		
		public override void Invoke (UserModel user, BuildingModel building)
		{
		}
		
		/// <summary>
		/// 発動
		/// </summary>
		/// <param name="self"></param>
		/// <param name="building"></param>
		/// <param name="area"></param>
		public override void InvokeArea (UserModel self, BuildingModel building, RectArea area)
		{
			self.AreaBuildingResetCoin(building, area);
		} 
		
		// エリア指定できるか
		public override bool IsSetArea(RectArea area) 
		{	
			var user = Session.current.user;
			// For example, a rectangle that contains only the current user's own buildings, or
			// that touches any inviolable area, returns false.
			return base.IsSetArea(area) && 
			Session.current.user.buildings.Completed()
			.Where(x => !x.user.IsSameUser(user))
			.Any(x => area.IsSuperSetOf(x.GetArea()) &&
			x.IsCoinSupplier()) && 
			!Session.current.inviolableAreas.Any(x => x.rect.IsCollided(area));
		}
	}
}
