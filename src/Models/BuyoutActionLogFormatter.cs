/*
 * Holds one buyout log record: the attacking user id, the target user id, the target building
 * definition and whether the buyout succeeded. One constructor takes the ids directly. The other
 * resolves a BuyoutBuildingModel's target and branch against the user's buildings.
 */
using UnityEngine;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	public class BuyoutActionLogFormatter
	{
			[SerializableField("attackUserId", "買収した側のUserId"  )] protected XorInt m_attackUserId;
			[SerializableField("targetUserId", "買収された側のUserId")] protected XorInt m_targetUserId;
			[SerializableField("targetBuildingId", "買収対象建物ID")]   protected Def<BuildingDef>.Ref m_targetBuilding;
			[SerializableField("isBuyout", "買収成功判定"), Optional]   protected bool m_isBuyout;

		public BuyoutActionLogFormatter() {}
		public BuyoutActionLogFormatter( int attackUser, int targetUser, BuildingDef Building ) {
			m_attackUserId   = attackUser;
			m_targetUserId   = targetUser;
			m_targetBuilding = Building.Reference;
		}
		public BuyoutActionLogFormatter( BuyoutBuildingModel model, UserModel user, bool buyout ) {
			var attack = model.targetHash.GetValue( user.buildings );
			var branch = model.GetBranch( user.buildings );
			// The attacker is the owner of the executing branch; when no branch resolves it is 0,
			// and the model's user field is not consulted.
			m_attackUserId   = branch != null ? branch.user.id : 0; 
			m_targetUserId   = attack.user.id;
			// Stores only a definition reference; the targetBuilding getter resolves it on each
			// read.
			m_targetBuilding = attack.def.Reference;
			m_isBuyout     = buyout;
		}
		public int attackUserId   { get { return m_attackUserId; } }
		public int targetUserId   { get { return m_targetUserId; } }
		public BuildingDef targetBuilding { get { return m_targetBuilding.Value; } }
		public bool isBuyout     { get { return m_isBuyout; } }

		/// <summary>
		/// 空でも作成する
		/// </summary>
		/// <returns></returns>
		public static BuyoutActionLogFormatter CreateEmpty() { 
			// A placeholder record with both user ids 0 and the first defined building as its
			// target.
			return new BuyoutActionLogFormatter( 0, 0, Def<BuildingDef>.GetAll().FirstOrDefault() );
		}
	}
}
