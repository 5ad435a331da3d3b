using President.Models;
using President.Models.Defs;

namespace President.Models.Npc
{
	/// <summary>
	/// Npcが行う操作
	/// </summary>
	public abstract class Operation {
		/// <summary>
		/// 有効か判定
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public abstract bool IsValid (NpcContext context);

		/// <summary>
		/// 実行
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public abstract Strategy.NpcAction Execute(NpcContext context);
	}
}
