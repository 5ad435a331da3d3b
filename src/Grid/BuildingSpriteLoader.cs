using System;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// Loads the base and material assets of a building sprite and hands them over together.
	/// </summary>
	public class BuildingSpriteLoader : SingletonBehaviour<BuildingSpriteLoader>
	{
		/// <summary>
		/// Calls back once both assets are loaded; the receiver gives the holder back with
		/// RequestRelease.
		/// </summary>
		public void Load(AssetLocation baseAsset, AssetLocation materialAsset, Action<BuildingSpriteHolder> callback)
		{
			var loader = SingletonBehaviour<AssetLoader>.Instance;
			if (loader == null || baseAsset == null || materialAsset == null) return;

			AssetHolder baseHolder = null;
			AssetHolder materialHolder = null;
			Action tryFinish = () =>
			{
				if (baseHolder == null || materialHolder == null) return;
				callback(new BuildingSpriteHolder(baseAsset, baseHolder, materialHolder));
			};
			loader.LoadAsset(baseAsset, x => { baseHolder = x; tryFinish(); });
			loader.LoadAsset(materialAsset, x => { materialHolder = x; tryFinish(); });
		}

		public void RequestRelease(BuildingSpriteHolder holder)
		{
			if (holder != null) holder.Release();
		}
	}
}
