using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	/// <summary>
	/// 即時開始
	/// </summary>
	[EntryPoint("/user-matchings/start", "現在集まっている人でゲームを開始する")]
	public class Finish : Api<Empty>
	{
	}
}
