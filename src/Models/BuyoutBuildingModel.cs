/*
 * Holds the state of one buyout of a target building. It is run either by a branch building or
 * directly by a user, and each public constructor sets exactly one of these. Both constructors
 * chain to a private one that stores the target, times, outcome and coin, and starts with isFinish
 * false. GetUser and GetBranch resolve the executor against a Buildings collection. LessResources
 * and SetCompletedAt move the completion time, and Finish marks the record done.
 */
using System;

namespace President.Models
{
	[Describe("買収のデータ構造")]
	public class BuyoutBuildingModel : ModelBase
	{
		[SerializableField("targetHash", "買収対象の建物")]
		protected CollectionManager<BuildingModel>.Ref m_targetHash;

		[SerializableField("branchHash", "買収を実行している支社"),  Optional]
		protected CollectionManager<BuildingModel>.Ref m_branchHash;

        [SerializableField("userId", "買収を実行しているユーザ"), Optional]
		protected Users.Ref m_user;

        [SerializableField("startedAt", "買収開始時刻"),	Optional]
		protected DateTime m_startedAt;

        [SerializableField("isBuyout", "買収が成功するか")]
		protected bool m_isBuyout;

        [SerializableField("completedAt", "買収完了時刻")]
		protected DateTime m_completedAt;

		[SerializableField("payCoin"),	Optional]
		protected XorInt m_payCoin;

        [SerializableField("isFinish")]
		protected bool m_isFinish;

		/// <summary>
        /// デシリアライズ用
		/// </summary>
		public BuyoutBuildingModel() {
        }

		/// <summary>
		/// Shared setup for both public constructors; it leaves the branch and user unset for them
		/// to fill in.
		/// </summary>
		private BuyoutBuildingModel( CollectionManager<BuildingModel>.Ref target, string hash, DateTime start, DateTime complete, bool success, int coin ) : base( hash ) {
			m_targetHash = target;
			m_startedAt  = start;
			m_completedAt  = complete;
			m_isBuyout   = success;
			m_payCoin    = coin;
			m_isFinish     = false;
		}
		/// <summary>
		/// Buyout run by a branch building; m_user stays null.
		/// </summary>
		public BuyoutBuildingModel( CollectionManager<BuildingModel>.Ref target, CollectionManager<BuildingModel>.Ref branch, string hash, DateTime start, DateTime complete, bool success, int coin ) : this( target, hash, start,complete, success, coin ) {
			m_branchHash = branch;
		}
		/// <summary>
		/// Buyout run directly by a user; m_branchHash stays null.
		/// </summary>
		public BuyoutBuildingModel( CollectionManager<BuildingModel>.Ref target, Users.Ref user, string hash, DateTime start, DateTime complete, bool success, int coin ) : this( target, hash, start,complete, success, coin ) {
			m_user = user;
		}

		public CollectionManager<BuildingModel>.Ref targetHash {
			get { return m_targetHash; }
			set { m_targetHash = value; }
		}
		public Users.Ref user {
            get { return m_user; }
            set { m_user = value; }
		}
		public DateTime startedAt {
            get { return m_startedAt; }
            set { m_startedAt = value; }
		}
		public bool isBuyout {
			get { return m_isBuyout; }
		}

		public DateTime completedAt {
			get { return m_completedAt; }
		}
		public int payCoin {
			get { return m_payCoin; }
		}
		public bool isFinish {
			get { return m_isFinish; }
		}

		/// <summary>
		/// Prefers the owner of the resolved branch. If no branch resolves, it falls back to
		/// m_user, which is null for a branch-run buyout whose branch is gone.
		/// </summary>
		public Users.Ref GetUser( Buildings buildings ) {
			var branch = GetBranch( buildings );
			return branch != null ? branch.user : user;
		}
		public void Finish() {
			m_isFinish = true;
		}
		/// <summary>
		/// Turns the buyout into a failure that completes now, because the resources needed to pay
		/// were not available.
		/// </summary>
		public void LessResources() {
			m_isBuyout     = false;
			m_completedAt  = TimeProvider.time;
		}

		// ブーストジェムを使用して無理やり終わらせる
		public void SetCompletedAt( DateTime time ) {
			m_completedAt = time;
		}

		// 買収を所有しているか
		public bool IsOwned( UserModel user ) {
			// False for a branch-run buyout, since m_user is only set by the user constructor.
			return m_user != null && m_user.IsSameUser( user );
		}
		// 買収ブランチを所有しているか？
		public bool IsOwned( BuildingModel branch ) {
			// Matches by comparing hash strings, not object identity.
			return m_branchHash != null && m_branchHash.hash == branch.hash;
		}

		// 買収を実行しているブランチ
		public BuildingModel GetBranch( Buildings buildings ) {
			// Returns null for a user-run buyout, and otherwise whatever the reference resolves to
			// in the given collection.
			return m_branchHash != null ? m_branchHash.GetValue( buildings ) : null;
		}
	}
}
