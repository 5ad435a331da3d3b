/*
 * Joins a private match room by tournament and room number, sending cross-region info, with ready
 * fixed to false.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis.MatchMaking
{
	[EntryPoint("/user-matchings/input", "プライベートマッチに参加する")]
	public class Join : Api<MatchMakingModel>
	{
		public Join(TournamentModel model, string partyNumber, string info) {
			m_tournamentId = model.id;
			m_partyNumber = partyNumber;
			m_info = info;
			m_ready = false;
		}

		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		/// <summary>
		/// Kept as a string, so a room number such as "0042" keeps its leading zeros.
		/// </summary>
		[PostParam("partyNumber", "部屋の番号")]
		protected string m_partyNumber;

		[PostParam("ready", "即Ready")]
		protected bool m_ready;

		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;
	}
	
}
