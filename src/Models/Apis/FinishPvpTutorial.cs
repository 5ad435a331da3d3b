using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// PVPチュートリアル終了時に送られるリクエストです。
	/// </summary>
	[EntryPoint("/user-multi-areas/finish-pvp-tutorial")]
	public class FinishPvpTutorial : Api<None>
	{
	}
}
