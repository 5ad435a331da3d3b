using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	/// <summary>
	/// 再取得
	/// </summary>
	[EntryPoint("/user-matchings/refresh", "部屋の情報を再取得")]
	public class Refresh : Api<MatchMakingModel>
	{
	}
}
