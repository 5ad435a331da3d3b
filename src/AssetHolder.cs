/*
 * Defines the reference-counted base for loaded assets. A holder starts with one reference, and
 * Acquire and Release move the count. When the count reaches zero, the holder asks the running
 * AssetLoader to unload it, which fires OnUnload and lets subclasses free their objects and
 * temporary file. Create picks the concrete holder from the location's type and stamps it with the
 * location and the hash that the loader uses as its key. The static helpers turn a cached,
 * zlib-compressed and optionally encrypted file into a decompressed file or byte array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;

namespace President {
	public abstract class AssetHolder {
		/// <summary>
		/// Starts at one: the reference the loading context holds until Finish hands one to each
		/// observer and releases its own.
		/// </summary>
		int m_refCount = 1;
		List<string> m_labels = new List<string>();

		/// <summary>
		/// Shared empty result that observers get on failure or timeout; AssetLoader.Unload ignores
		/// it, so releasing it never unloads anything.
		/// </summary>
		public static readonly AssetHolder NULL = new NullHolder();

		public event Action OnUnload = delegate() {};

		protected AssetHolder() {
		}

		public abstract IEnumerator Load(AssetLocation location, AssetLoadingContext context);
		
		public AssetLocation location {
			get;
			private set;
		}

		public string hash {
			get;
			private set;
		}

		public UnityEngine.Object asset {
			get;
			protected set;
		}

		public string backingStore {
			get;
			protected set;
		}
		
		/// <summary>
		/// Label tracking exists only when DEBUG_ASSET_LEAK is defined; otherwise calls to these
		/// methods are removed at compile time.
		/// </summary>
		[Conditional("DEBUG_ASSET_LEAK")]
		void AddLabel(string label) {
			m_labels.Add(label);
		}

		[Conditional("DEBUG_ASSET_LEAK")]
		void RemoveLabel(string label) {
			m_labels.Remove(label);
		}
		
		public virtual bool HasValidAsset() {
			return asset != null;
		}

		public override string ToString() {
			return string.Format("{0}, {1}", asset, m_labels.Dumped());
		}

		public void Acquire(string label) {
			m_refCount += 1;
		}

		public void Release(string label) {
			m_refCount -= 1;
			
			// HACK: NullHolder is used everywhere so should be immortal
			if (!(this is NullHolder)) {
				RemoveLabel(label);
			}

			// At zero the holder goes to the loader, whose Unload calls Unload here and drops the
			// hash from its loaded table.
			if (AssetLoader.hasInstance && m_refCount == 0 && AssetLoader.Instance) {
				AssetLoader.Instance.Unload(this);
			}
		}
		
		/// <summary>
		/// Deferred: the loader queues the holder with this label and calls Release in its next
		/// Update.
		/// </summary>
		public void RequestRelease(string label = "default") {
			if (AssetLoader.Instance) {
				AssetLoader.Instance.RequestUnload(this, label);
			}
		}

		public virtual void Unload() {
			OnUnload();
		}
		
		/// <summary>
		/// A failed delete is passed to DetectUnsupportedException and swallowed, so unloading
		/// carries on.
		/// </summary>
		protected void RemoveBackingStore() {
			// Delete backing store
			if (!string.IsNullOrEmpty(backingStore)) {
				try {
					File.Delete(backingStore);
				} catch (Exception e) {
					e.DetectUnsupportedException();	
				}
			}
		}
		
		public void SetLocation (AssetLocation loc) {
			location = loc;
		}
		
		public void SetHash (string hash){
			this.hash = hash;
		}
		
		public static AssetHolder Create(AssetLocation location, string label) {
			AssetHolder holder = null;
			
			if (location.type == AssetLocation.Type.ASSET_BUNDLE) {
				holder = new SingleAssetBundleHolder(location.assetType, false, false);
			}
			else if(location.type == AssetLocation.Type.ASSET_BUNDLE_AUTORELEASE) {
				holder = new SingleAssetBundleHolder(location.assetType, true, location.unloadUnusedAssets);
			}
			else if (location.type == AssetLocation.Type.INDEX)  {
				holder = new AssetIndexHolder();
			}
			else if (location.type == AssetLocation.Type.MULTI_ASSET_BUNDLE) {
				holder = new MultiAssetBundleHolder(location.assetType);
			}
			
			holder.SetLocation(location);
			holder.SetHash(location.hash);
			return holder;
		}
		
		/// <summary>
		/// Encrypted files are read whole, decrypted with Rijndael-128, then inflated into outPath;
		/// plain files inflate file to file. Returns outPath so the caller can keep it as the
		/// backing store.
		/// </summary>
		public static string DecompressToFile(string path, bool encryption, string outPath)
		{
			if (encryption) {
				
				byte[] bytes = File.ReadAllBytes(path);
				bytes = Cipher.DecryptRJ128Byte(Cipher.ASSET_HASH, Cipher.ASSET_IV_128, bytes);
				
				FastZlib.UncompressToFile(bytes, outPath);
				
			} else {
				FastZlib.UncompressFileToFile(path, outPath);
			}
			
			return outPath;
		}

		/// <summary>
		/// Same pipeline as DecompressToFile, but the inflated result is returned in memory.
		/// </summary>
		public static byte[] Decompress(string path, bool encryption) {
			if (encryption) {
				long length = new FileInfo(path).Length;
				using (BinaryReader reader = new BinaryReader (File.OpenRead (path))) {
					byte[] bytes = reader.ReadBytes ((int)length);
					if(encryption)
						bytes = Cipher.DecryptRJ128Byte(Cipher.ASSET_HASH, Cipher.ASSET_IV_128, bytes);
					bytes = FastZlib.Uncompress(bytes);
					return bytes;	
				}
			}else
				return FastZlib.Uncompress(File.ReadAllBytes(path));
		}
	}

	class NullHolder : AssetHolder {
		public NullHolder () {
		}

		public override IEnumerator Load(AssetLocation location, AssetLoadingContext context) {
			yield break;
		}

		public override void Unload() {
			base.Unload();
		}
	}
}
