/*
 * Fetches the log of what happened in the city as a CityLogModel; it takes no parameters.
 */
using UnityEngine;
using President;
using President.Networking;
using President.Models.Apis;

namespace President.Models.Apis
{
	/// <summary>
	/// 発生したことのログ
	/// </summary>
	[EntryPoint("/user-logs/city-log", "発生したことのログを取得する")]
	public class GetCityLog : Api<CityLogModel>
	{
		public GetCityLog()
		{
		}
	}
}
