using President.Networking;
namespace President.Models.Apis
{
	/// <summary>
	/// セッション生成リクエスト
	/// </summary>
	[EntryPoint("/registers/create-session")]
	public class CreateSession : Api<None>
	{
	}
}
