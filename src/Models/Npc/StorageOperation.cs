/*
 * Moves the building on one cell into the NPC's storage. IsValid needs a building there that
 * IsStorable allows. Execute wraps a StorageBuildingAddAction in a deferred NPC action.
 */
using UnityEngine;

namespace President.Models.Npc
{
	/// <summary>
	/// 建物を在庫に置く
	/// </summary>
	public class StorageOperation : Operation {
		Vector2 m_pos;
		
		public StorageOperation(Vector2 pos) 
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
			var building = context.user.buildings.GetAt((int)m_pos.x, (int)m_pos.y);
			return building != null && building.IsStorable(context.user);
		}
		
		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override Strategy.NpcAction Execute(NpcContext context)
		{
			// The building is looked up again here without a null check, so IsValid is expected to
			// have passed for the same context.
			var building = context.user.buildings.GetAt((int)m_pos.x, (int)m_pos.y);

			return new Strategy.NpcAction("store", () => {
				UserActionExecutions.Execute(context.user, new StorageBuildingAddAction(building));
			});
		}
	}
}
