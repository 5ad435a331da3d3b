using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// マルチのログを取得する
	/// </summary>
	[EntryPoint("/multi-areas/city-log", "発生したことのログを取得する")]
	public class GetMultiLog : Api<CityLogModel>
	{
	}
}
