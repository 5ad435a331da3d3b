using System;
using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// 全プレイヤーミニミッションリストの取得
	/// </summary>
	[EntryPoint("/defs/multi-mission")]
	[Obsolete]
	public class MiniMission : Api<List<MiniMissionModel>>
	{
	}
}
