/*
 * Loads an asset index. The cached file is decrypted and inflated off the main thread, and the
 * main asset of the resulting bundle supplies serialized bytes. Those bytes are deserialized into
 * an AssetIndex, which is wrapped in a ScriptableObject and becomes this holder's asset.
 */
using System.Collections;
using President.Assets;
using UnityEngine;
using System.IO;
using System;

namespace President {
	public class AssetIndexHolder : AssetHolder {
		static readonly Logger logger = new Logger("assets");

		public AssetIndexHolder() {
		}

		public override IEnumerator Load(AssetLocation location, AssetLoadingContext context) {
			var completed = false;
			AssetIndex index = null;

			var path = location.cachePath;
			byte[] bytes = null;

			// Without a file system the file is downloaded and written to a temporary path so the
			// same decompression step applies; a download error is logged, but loading carries on.
			if (!PlatformConstants.useFileSystem) {
				var www = WWWHelper.Create(location.url, location.GetLatestVersion());
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) {
					logger.Error("error: {0}, {1}", location.url, www.error);
				}
				bytes = www.bytes;
				path = AssetLoader.GenerateTemporaryPath();
				File.WriteAllBytes(path, bytes);
			}

			var outPath = AssetLoader.GenerateTemporaryPath();
			// Index files are always treated as encrypted. The coroutine polls completed once per
			// frame until the worker sets it.
			ThreadPoolWrapper.QueueUserWorkItem((param) => {
				try {
					backingStore = AssetHolder.DecompressToFile(path, true, outPath);
				}
				catch (Exception e) {
					e.DetectUnsupportedException();
				}
				finally {
					completed = true;
				}
			});

			while (!completed) {
				yield return 0;
			}

			var indexBundle = new ProfilingSegment();
			var bundle = AssetBundle.CreateFromFile(outPath);
			var assetBytes = (bundle.mainAsset as BinaryAsset).bytes;
			// The bytes have already been copied out, so the bundle and its loaded objects are
			// unloaded at once.
			bundle.Unload(true);

			
			var indexLoad = new ProfilingSegment();

			bool deserialized = false;
			ThreadPoolWrapper.QueueUserWorkItem((param) => {
				try {
					index = Serializer.Deserialize<AssetIndex>(assetBytes);
				}
				finally {
					deserialized = true;
				}
			});

			while (!deserialized) {
				yield return 0;
			}

			if (Singleton<LODManager>.Instance.isLowerDevice) {
				System.GC.Collect();
			}

			var container = ScriptableObject.CreateInstance<AssetIndexContainer>();
			container.assetIndex = index;
			this.asset = container;
		}

		/// <summary>
		/// Destroys the container and deletes the inflated temporary file.
		/// </summary>
		public override void Unload() {
			base.Unload();
			
			// Unload asset
			if (asset != null) {
				UnityEngine.Object.Destroy(asset);
			}

			// Release backing store
			RemoveBackingStore();
		}
	}
}
