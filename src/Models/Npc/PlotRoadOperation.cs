/*
 * Places a road on one grid cell for an NPC. IsValid requires an empty cell plus a road either in
 * storage or buyable with coins. Execute returns a deferred action that uses a stored road first
 * and otherwise starts building the context's coin road.
 */
using System.Linq;
using UnityEngine;
using President.Models.Defs;

namespace President.Models.Npc
{
	/// <summary>
	/// 道を設置する
	/// </summary>
	public class PlotRoadOperation : Operation {
		Vector2 m_pos;

		public PlotRoadOperation(Vector2 pos) 
		{
			m_pos = pos;
		}

		/// <summary>
		/// 有効か判定
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool IsValid (NpcContext context)
		{
			//何か建物がある場所だったらダメ
			var building = context.user.buildings.GetAt((int)m_pos.x, (int)m_pos.y);
			if (building != null) return false;
			//在庫に道のある場合
			if (context.user.storageBuildings.Any(x => x.def.IsRoad())) return true;
			//コイン道路が購入できる場合
			if (context.coinRoad.IsStoreBuyable(context.user)) return true;
			return false;
		}

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Strategy.NpcAction Execute(NpcContext context)
		{
			// The choice between storage and purchase is made now, but the user action runs only
			// when the returned lambda is invoked. The position is truncated to integer cell
			// coordinates.
			var storage = context.user.storageBuildings.FirstOrDefault(x => x.def.IsRoad());
			//在庫に道があれば先にそれを使用する
			if (storage != null) {
				return new Strategy.NpcAction("road from storage", () => {
					UserActionExecutions.Execute(context.user, new StorageBuildingRemoveAction(storage.def.Reference, (int)m_pos.x, (int)m_pos.y, false));
				});
			}
			else {
				//なければ購入する
				return new Strategy.NpcAction("road from storage", () => {
					UserActionExecutions.Execute(context.user, new StartBuildingAction(PriceModel.Empty, context.coinRoad, (int)m_pos.x, (int)m_pos.y, false, false));
				});
			}
		}
	}
}
