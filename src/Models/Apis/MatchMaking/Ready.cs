/*
 * Signals that the user may now be matched; it takes no parameters and returns an UpdateModel.
 */
using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	[EntryPoint("/user-matchings/ready", "マッチされてもいい状態であることを通知")]
	public class Ready : Api<UpdateModel>
	{
	}
}
