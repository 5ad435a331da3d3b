/*
 * Starts matchmaking for a tournament, sending cross-region info, the challenge id used when
 * entering from an invitation, and a ready flag. The only constructor always fixes ready to false.
 */
using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	[EntryPoint("/user-matchings/entry", "トーナメントを指定してマッチメイキングを開始する")]
	public class Start : Api<MatchMakingModel>
	{
		public Start(TournamentModel model, string info, int userChallengeId)
		{
			m_tournamentId = model.id;
			m_userChallengeId = userChallengeId;
			m_info = info;
			m_ready = false;
		}

		[PostParam("multiId", "トーナメント")]
		protected int m_tournamentId;

		[PostParam("ready", "即Ready")]
		protected bool m_ready;

		[PostParam("info", "リージョンまたぎの情報")]
		protected string m_info;

		[PostParam("userChallengeId", "招待状からきた場合")]
		protected int m_userChallengeId;
	}
}
