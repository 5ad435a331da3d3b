/*
 * Holds a bundle with several assets and loads one by the file name of a path, without its
 * extension. It returns null if the bundle is absent, if the bundle lacks that name, or if the
 * asset is not a T.
 */
using System.IO;
using UnityEngine;

namespace President {
	public class MultiAssetBundleHolder : SingleAssetBundleHolder {
		static readonly Logger logger = new Logger("MultiAssetBundleHolder");

		public MultiAssetBundleHolder(System.Type assetType) : base(assetType, false, false) {
		}

		public MultiAssetBundleHolder(AssetBundle bundle) : base(bundle) {
		}

		public T LoadAsset<T>(string path) where T : Object {
			if (m_bundle == null) {
				logger.Error("Bundle is null");
				return null;
			}
			
			var name = Path.GetFileNameWithoutExtension(path);
			
			if (!m_bundle.Contains(name)) {
				logger.Error("Bundle is not include : " + name);
				return null;
			}
			
			return m_bundle.Load(name) as T;
		}
	}
}
