using UnityEngine;
using President.Networking;
using President;

namespace President.Models.Apis
{
	/// <summary>
	/// 配布しているアセットの最新情報を取得&処理
	/// </summary>
	[EntryPoint("/asset-bundle/version")]
	[UseDefaultKey] //認証のキーを使おう
	public class GetAssetBundleVersion : Api<Empty>
	{
	}
}
