/*
 * Team variant of Join at input-team, with the same four parameters: tournament id, room number,
 * info and ready.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis.MatchMaking
{
	[EntryPoint("/user-matchings/input-team", "プライベートマッチ(タッグマッチ)に参加する")]
	public class JoinTeam : Api<MatchMakingModel>
	{
		public JoinTeam(TournamentModel model, string partyNumber, string info)
		{
			m_tournamentId = model.id;
			m_partyNumber = partyNumber;
			m_info = info;
			// The only constructor leaves ready false; model must be non-null because its id is
			// read.
			m_ready = false;
		}

		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("partyNumber", "部屋の番号")]
		protected string m_partyNumber;

		[PostParam("ready", "即Ready")]
		protected bool m_ready;

		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;
	}

}
