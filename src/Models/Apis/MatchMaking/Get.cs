/*
 * Fetches the matchmaking the user has already joined; it takes no parameters.
 */
using President.Networking;
using President.Models.Apis.Responses;

namespace President.Models.Apis.MatchMaking
{
	[EntryPoint("/user-matchings/show", "参加済みのマッチメイキングの情報を取得")]
	public class Get : Api<MatchMakingModel>
	{
	}
}
