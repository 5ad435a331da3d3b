using UnityEngine;

namespace President.Assets
{
	/// <summary>
	/// Holds a loaded asset index as an engine object, so an asset holder can keep it.
	/// </summary>
	public class AssetIndexContainer : ScriptableObject
	{
		public AssetIndex assetIndex;
	}
}
