/*
 * Switches the team matchmaking identified by multiId over to random matching and expects an empty
 * None response.
 */
using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	/// <summary>
	/// チームマッチのマッチメイキングをランダムマッチに切り替える
	/// </summary>
	[EntryPoint("/user-matchings/entry-team", "チームマッチングをランダムマッチに遷移")]
	public class EntryTeam : Api<None>
	{
		public EntryTeam(int multiId)
		{
			m_multiId = multiId;
		}

		[PostParam("multiId")]
		protected int m_multiId;
	}
}
