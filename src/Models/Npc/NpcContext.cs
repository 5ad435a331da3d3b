/*
 * Holds what one NPC user works with: a queue of operations, a logger named after the user's id,
 * and a cached coin-priced road definition. Begin makes the context reachable through the static
 * current until the returned object is disposed, which suits a using block.
 */
using President;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Models.Npc
{
	/// <summary>
	/// NPCの動作内容
	/// </summary>
	public class NpcContext {
		/// <summary>
		/// 実行キュー
		/// </summary>
		public Queue<Operation> operations;
		Def<StoreBuildingDef>.Ref m_coinRoad;

		/// <summary>
		/// 現在のコンテキスト
		/// </summary>
		public static NpcContext current { get; private set; }

		public NpcContext(UserModel user) 
		{
			operations = new Queue<Operation>();
			this.user = user;
			logger = new Logger(string.Format("npc.{0}", user.id));
		}

		/// <summary>
		/// Npc所有者
		/// </summary>
		public UserModel user { get; private set; }

		/// <summary>
		/// ロガー
		/// </summary>
		public Logger logger { get; private set; }

		/// <summary>
		/// 安い道路
		/// </summary>
		public StoreBuildingDef coinRoad {
			get {
				// Caches the first road with a coin price. When none exists, null is returned and
				// the search runs again on the next read.
				if (m_coinRoad == null) {
					var def = Def<StoreBuildingDef>.GetAll()
					.Where(x => x.building.IsRoad())
					.Where(x => x.GetRawPrice().isCoinPrice).FirstOrDefault();
					if (def == null) return null;
					m_coinRoad = def.Reference;
				}
				return m_coinRoad.Value;
			}
		}

		/// <summary>
		/// Currentの管理を生成
		/// </summary>
		/// <returns></returns>
		public NpcContextOperation Begin()
		{
			return new NpcContextOperation(this);
		}

		/// <summary>
		/// Currentの管理に使用するクラス
		/// </summary>
		public class NpcContextOperation : IDisposable {
			public NpcContextOperation(NpcContext context)
			{
				current = context;
			}

			public void Dispose()
			{
				// Sets current to null rather than restoring an earlier context, so disposing an
				// inner Begin also clears the outer one.
				current = null;
			}
		}
	}
}
