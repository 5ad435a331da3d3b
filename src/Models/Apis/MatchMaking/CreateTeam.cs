/*
 * Team room creation at create-team, with the same fields and defaults as Create: tournament id,
 * info string and ready false.
 */
using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	/// <summary>
	/// マッチメイキングを開始する
	/// </summary>
	[EntryPoint("/user-matchings/create-team", "プライベートマッチ用の部屋を作成する")]
	public class CreateTeam : Api<MatchMakingModel>
	{
		public CreateTeam(TournamentModel model, string info)
		{
			m_tournamentId = model.id;
			m_info = info;
			// The only constructor sets ready to false; model must be non-null because its id is
			// read.
			m_ready = false;
		}

		/// <summary>
		/// 開始するトーナメント情報
		/// </summary>
		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;
		[PostParam("ready", "即Ready")]
		protected bool m_ready;
		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;
	}
}
