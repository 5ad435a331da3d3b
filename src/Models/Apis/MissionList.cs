using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// ミッションリスト取得
	/// </summary>
	[EntryPoint("/user-missions/index")]
	public class MissionList : Api<List<MissionModel>>
	{
	}
}
