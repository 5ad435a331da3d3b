using President.Networking;

namespace President.Models.Apis.MatchMaking
{
	/// <summary>
	/// マッチメイキングをキャンセルする
	/// </summary>
	[EntryPoint("/user-matchings/cancel", "マッチメイキングをキャンセル")]
	public class Cancel : Api<UpdateModel>
	{
	}
}
