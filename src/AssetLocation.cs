using System.IO;
using UnityEngine;

namespace President
{
	/// <summary>
	/// Where an asset lives: a file (name) of a directory on the asset server, with how it is
	/// loaded and at which priority. Two locations of the same file are equal whatever their
	/// priority. Asset files are encrypted with the asset key and compressed; a directory's asset
	/// index (see AssetVersionManager) gives each file's version.
	/// </summary>
	public class AssetLocation
	{
		public enum Type
		{
			/// <summary>
			/// A bundle kept loaded while its holder is used.
			/// </summary>
			ASSET_BUNDLE,
			/// <summary>
			/// A bundle unloaded as soon as its main asset is read.
			/// </summary>
			ASSET_BUNDLE_AUTORELEASE,
			/// <summary>
			/// A directory's asset index.
			/// </summary>
			INDEX,
			/// <summary>
			/// A bundle of several assets loaded by name.
			/// </summary>
			MULTI_ASSET_BUNDLE,
		}

		/// <summary>
		/// The directory that holds the asset indexes, one file per indexed directory.
		/// </summary>
		public const string INDEX_DIRECTORY = "index";

		readonly string m_directory;
		readonly string m_name;

		AssetLocation(string directory, string name, Type type, System.Type assetType, LoadingPriority priority,
			bool encryption = true, bool dontCleanup = false, bool unloadUnusedAssets = false)
		{
			m_directory = directory;
			m_name = name;
			this.type = type;
			this.assetType = assetType;
			this.priority = priority;
			this.encryption = encryption;
			this.dontCleanup = dontCleanup;
			this.unloadUnusedAssets = unloadUnusedAssets;
			partialPath = directory + "/" + name;
		}

		public string directory { get { return m_directory; } }
		public string name { get { return m_name; } }
		public Type type { get; private set; }
		public System.Type assetType { get; private set; }
		public LoadingPriority priority { get; private set; }
		public bool encryption { get; private set; }

		/// <summary>
		/// Loading or unloading it does not ask the loader for a cleanup.
		/// </summary>
		public bool dontCleanup { get; private set; }

		/// <summary>
		/// Unloading it also unloads the engine's unused assets.
		/// </summary>
		public bool unloadUnusedAssets { get; private set; }

		/// <summary>
		/// "directory/name", the path under the asset server's root.
		/// </summary>
		public string partialPath { get; private set; }

		/// <summary>
		/// Names the file: equal for every location of it.
		/// </summary>
		public string hash { get { return partialPath; } }

		public string url
		{
			get { return SingletonBehaviour<AssetDownloader>.Instance.GetURL(this); }
		}

		/// <summary>
		/// Where the downloaded file is kept.
		/// </summary>
		public string cachePath
		{
			get { return ((IAssetCachePathProvider)SingletonBehaviour<AssetDownloader>.Instance).GetCachePath(this); }
		}

		public bool isCached
		{
			get { return SingletonBehaviour<AssetDownloader>.Instance.IsCached(this); }
		}

		/// <summary>
		/// The file ships with the application (under StreamingAssets).
		/// </summary>
		public bool isExistStreamingAssets
		{
			get { return File.Exists(Path.Combine(Path.Combine(Application.dataPath, "StreamingAssets"), partialPath)); }
		}

		public int latestVersion
		{
			get { return GetLatestVersion(); }
		}

		/// <summary>
		/// The version the asset index gives the file.
		/// </summary>
		public int GetLatestVersion()
		{
			return Singleton<AssetVersionManager>.Instance.GetLatestVersion(this);
		}

		public void ChangePriority(LoadingPriority priority)
		{
			this.priority = priority;
		}

		public override bool Equals(object obj)
		{
			var other = obj as AssetLocation;
			return other != null && other.hash == hash;
		}

		public override int GetHashCode()
		{
			return hash.GetHashCode();
		}

		public override string ToString()
		{
			return string.Format("{0} ({1}, {2})", partialPath, type, priority);
		}

		public static AssetLocation PrefabBundle(string directory, string name, LoadingPriority priority)
		{
			return new AssetLocation(directory, name, Type.ASSET_BUNDLE, typeof(GameObject), priority);
		}

		public static AssetLocation MultiPrefabBundle(string directory, string name, LoadingPriority priority)
		{
			return new AssetLocation(directory, name, Type.MULTI_ASSET_BUNDLE, typeof(GameObject), priority);
		}

		/// <summary>
		/// Textures are large: unloading one also unloads the engine's unused assets.
		/// </summary>
		public static AssetLocation TextureBundle(string directory, string name, LoadingPriority priority)
		{
			return new AssetLocation(directory, name, Type.ASSET_BUNDLE_AUTORELEASE, typeof(Texture2D), priority, unloadUnusedAssets: true);
		}

		public static AssetLocation MaterialBundle(string directory, string name, LoadingPriority priority = LoadingPriority.HIGH)
		{
			return new AssetLocation(directory, name, Type.ASSET_BUNDLE_AUTORELEASE, typeof(Material), priority);
		}

		public static AssetLocation SoundBundle(string directory, string name, LoadingPriority priority)
		{
			return new AssetLocation(directory, name, Type.ASSET_BUNDLE_AUTORELEASE, typeof(Object), priority, dontCleanup: true);
		}

		/// <summary>
		/// Music is kept loaded while it plays.
		/// </summary>
		public static AssetLocation BGMBundle(string directory, string name, LoadingPriority priority)
		{
			return new AssetLocation(directory, name, Type.ASSET_BUNDLE, typeof(Object), priority, dontCleanup: true, unloadUnusedAssets: true);
		}

		/// <summary>
		/// A definition table: downloaded as text by the definition loader, only cached here.
		/// </summary>
		public static AssetLocation DefBundle(string directory, string name)
		{
			return new AssetLocation(directory, name, Type.ASSET_BUNDLE, typeof(TextAsset), LoadingPriority.HIGH, encryption: false);
		}

		/// <summary>
		/// The asset index of a directory.
		/// </summary>
		public static AssetLocation Index(string directory)
		{
			return new AssetLocation(INDEX_DIRECTORY, directory, Type.INDEX, typeof(ScriptableObject), LoadingPriority.IMMEDIATE, dontCleanup: true);
		}

		/// <summary>
		/// The same file, to be downloaded ahead of use at the given priority.
		/// </summary>
		public static AssetLocation PreDownload(AssetLocation location, LoadingPriority priority)
		{
			return new AssetLocation(location.m_directory, location.m_name, location.type, location.assetType, priority,
				location.encryption, location.dontCleanup, location.unloadUnusedAssets);
		}
	}
}
