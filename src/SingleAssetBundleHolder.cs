/*
 * Loads a bundle whose main asset becomes the holder's asset. The cached file, downloaded first
 * when there is no file system, is optionally decrypted and then inflated into a temporary file.
 * That file serves as the backing store and is opened as an AssetBundle. LoadImmediate does the
 * same synchronously from the cache path.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using System;

namespace President {
	public class SingleAssetBundleHolder : AssetHolder {
		static readonly Logger logger = new Logger("assets");
		protected AssetBundle m_bundle;

		bool m_autoRelease = false;
		/// <summary>
		/// Set from the location; when true, no cleanup is requested after loading or unloading.
		/// </summary>
		bool m_dontCleanup = false;
		bool m_unloadUnusedAssets = false;

		public SingleAssetBundleHolder(Type assetType, bool autoRelease, bool unloadUnusedAssets = false) {
			m_autoRelease = autoRelease;
			m_unloadUnusedAssets = unloadUnusedAssets;
		}

		public SingleAssetBundleHolder(AssetBundle bundle) {
			m_bundle = bundle;
			m_autoRelease = false;
			SetAsset();
		}

		public override IEnumerator Load(AssetLocation location, AssetLoadingContext context) {
			var completed = false;

			m_dontCleanup = location.dontCleanup;

			var path = location.cachePath;
			byte[] bytes = null;

			if (!PlatformConstants.useFileSystem) {
				var www = WWWHelper.Create(location.url, location.GetLatestVersion());
				yield return www;
				bytes = www.bytes;
				path = AssetLoader.GenerateTemporaryPath();
				File.WriteAllBytes(path, bytes);
			}

			var outPath = AssetLoader.GenerateTemporaryPath();
			// Decompression runs on the thread pool; the coroutine polls completed each frame.
			ThreadPoolWrapper.QueueUserWorkItem((param) => {
				try {
					backingStore = AssetHolder.DecompressToFile(path, location.encryption, outPath);
				}
				catch (Exception e) {
					e.DetectUnsupportedException();
					bytes = null;
				}
				finally {
					completed = true;
				}
			});

			while (!completed) {
				yield return 0;
			}

			// Exposing the bundle on the context lets AssetLoader.OnDestroy unload it if the
			// loader is destroyed mid-load.
			context.temporaryBundle = m_bundle = AssetBundle.CreateFromFile(outPath);

			SetAsset();

			// Yielding a plain number makes Unity resume the coroutine on the next frame.
			yield return 3;

			if (m_autoRelease && m_bundle != null) {
				// Unload(false) drops the bundle's data but keeps the loaded main asset; Unload
				// later skips the bundle because autoRelease is set.
				m_bundle.Unload(false);
				AssetLoader.RequestAutoRelease();
			}

			// Release temporary variable
			context.temporaryBundle = null;

			// Cleanup
			if (!m_dontCleanup) {
				AssetLoader.RequestCleanup();
			}
		}

		public void LoadImmediate(AssetLocation location) {
			var completed = false;

			m_dontCleanup = location.dontCleanup;

			var path = location.cachePath;
			byte[] bytes = null;

			var outPath = AssetLoader.GenerateTemporaryPath();

			try {
				backingStore = AssetHolder.DecompressToFile(path, location.encryption, outPath);
			}
			catch (Exception e) {
				e.DetectUnsupportedException();
				bytes = null;
			}
			finally {
				completed = true;
			}

			m_bundle = AssetBundle.CreateFromFile(outPath);
			bytes = null;

			SetAsset();

			if (m_autoRelease && m_bundle != null) {
				m_bundle.Unload(false);
				AssetLoader.RequestAutoRelease();
			}

			// Cleanup
			if (!location.dontCleanup) {
				AssetLoader.RequestCleanup();
			}
		}

		void SetAsset() {
			if (m_bundle != null) {
				asset = m_bundle.mainAsset;
			}
		}

		public override void Unload() {
			base.Unload();
			
			if (m_bundle != null && !m_autoRelease) {
				m_bundle.Unload(true);
			}

			// Release backing store
			RemoveBackingStore();

			// With unloadUnusedAssets, a full request triggers Resources.UnloadUnusedAssets at the
			// loader's next cleanup; auto-release alone adds one to the count.
			if (m_autoRelease || m_unloadUnusedAssets) {
				AssetLoader.RequestAutoRelease(m_unloadUnusedAssets);
			}

			// Cleanup
			if (!m_dontCleanup) {
				AssetLoader.RequestCleanup();
			}
		}
	}
}
