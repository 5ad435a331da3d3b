/*
 * Sends the game version and reads back asset bundle versions, building the AssetIndex from the
 * reply by hand rather than through field attributes.
 */
using UnityEngine;
using President.Networking;
using President;
using President.Assets;

namespace President.Models.Apis
{
	/// <summary>
	/// ゲームのバージョンで利用するアセットバンドルのバージョン情報を取ります。
	/// </summary>
	[EntryPoint("/defs/index")]
	public class DefIndex : Api<DefIndex.Response>
	{
		
		[PostParam("version")]
		private int m_version;
		
		public DefIndex(int version)
		{
			m_version = version;
		}
		
		private static readonly DicKey __entries = new DicKey("entries");
		public class Response : IObjDeserializable
		{
			public AssetIndex assetIndex;

			void IObjDeserializable.Deserialize (SerializationContext ctx, IDeserializationRoot o)
			{
				// Enters the entries object, then for each key makes or reuses one index entry and
				// reads that key's value as its version, so {"entries":{"k":3}} gives entry k
				// version 3; Pop then leaves the object.
				var dic = o.Push (__entries);
				assetIndex = new AssetIndex ();
				dic.EachDic (key => {
					var entry = assetIndex.CreateOrGet (key);
					entry.version = ObjSerializer.Deserialize<int> (dic, ctx);
				});
				o.Pop ();
			}
		}
		
	}
}
