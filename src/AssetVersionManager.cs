using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using President.Assets;
using President.Models;
using President.Models.Apis;

namespace President
{
	/// <summary>
	/// Knows which version of every asset file is current. Every response lists the version of
	/// each directory's asset index ("assetVersion"); an index gives the version of each file of
	/// its directory. The definitions' index comes from /defs/index, the others are asset files
	/// themselves. A downloaded file keeps its version beside it, so an outdated file is
	/// downloaded again.
	/// </summary>
	public class AssetVersionManager : Singleton<AssetVersionManager>
	{
		public const string VERSION_FILE_EXTENTION = ".version";

		const string DEF_DIRECTORY = "Def";
		const string INDEX_LABEL = "index";

		static readonly Logger logger = new Logger("assets");

		// The version of each directory's index, as the server gave it.
		readonly Dictionary<string, int> m_versions = new Dictionary<string, int>();
		// The indexes loaded, and the version each was loaded at.
		readonly Dictionary<string, AssetIndex> m_indexes = new Dictionary<string, AssetIndex>();
		readonly Dictionary<string, int> m_loadedVersions = new Dictionary<string, int>();

		readonly List<Action<bool>> m_loadWaiters = new List<Action<bool>>();
		readonly List<Action<bool>> m_defIndexWaiters = new List<Action<bool>>();
		bool m_loading;
		bool m_defIndexRequesting;

		/// <summary>
		/// An index is loaded again at once when a response names a newer version of it.
		/// </summary>
		public bool autoUpdate { get; set; }

		/// <summary>
		/// True while indexes are being loaded.
		/// </summary>
		public bool isLoading
		{
			get { return m_loading; }
		}

		/// <summary>
		/// An index was replaced: its directory, the old index and the new one.
		/// </summary>
		public event Action<string, AssetIndex, AssetIndex> OnIndexUpdated = delegate { };

		/// <summary>
		/// Starts loading the definitions' index early.
		/// </summary>
		public void PrefetchDefIndex()
		{
			if (!m_indexes.ContainsKey(DEF_DIRECTORY))
			{
				LoadDefIndex(null);
			}
		}

		/// <summary>
		/// Gets the index versions from the server and loads every index not loaded at its
		/// version; onLoaded gets each directory as its index is ready, onComplete whether all are.
		/// </summary>
		public void LoadAssetIndex(Action<bool> onComplete, Action<string> onLoaded)
		{
			if (onComplete != null)
			{
				m_loadWaiters.Add(onComplete);
			}
			if (m_loading)
			{
				return;
			}
			m_loading = true;
			// The versions in the response reach UpdateAssetVersionInfo before this callback.
			new GetAssetBundleVersion().RequestWithRetry((error, empty) => {
				if (error.hasError)
				{
					FinishLoading(false);
					return;
				}
				LoadIndexes(onLoaded);
			});
		}

		/// <summary>
		/// Loads again the indexes that are not current.
		/// </summary>
		public void RequestUpdateIndex(Action<bool> onComplete)
		{
			LoadAssetIndex(onComplete, null);
		}

		/// <summary>
		/// Takes the index versions a response lists.
		/// </summary>
		public void UpdateAssetVersionInfo(List<AssetVersionInfo> versionInfoList)
		{
			if (versionInfoList == null)
			{
				return;
			}
			bool changed = false;
			foreach (var info in versionInfoList)
			{
				int known;
				bool wasKnown = m_versions.TryGetValue(info.name, out known);
				if (!wasKnown || known != info.version)
				{
					m_versions[info.name] = info.version;
					changed |= wasKnown;
				}
			}
			if (changed && autoUpdate && !m_loading)
			{
				RequestUpdateIndex(succeeded => {
					if (!succeeded)
					{
						logger.Error("failed to update the asset indexes");
					}
				});
			}
		}

		/// <summary>
		/// The version of the directory's index; 0 when the server named none.
		/// </summary>
		public int GetVersionForDirectory(string directory)
		{
			int version;
			return m_versions.TryGetValue(directory, out version) ? version : 0;
		}

		/// <summary>
		/// The current version of the file: for an index the directory's index version, else
		/// what the directory's index says (0 when it does not list the file).
		/// </summary>
		public int GetLatestVersion(AssetLocation location)
		{
			if (location.type == AssetLocation.Type.INDEX)
			{
				return GetVersionForDirectory(location.name);
			}
			AssetIndex index;
			if (!m_indexes.TryGetValue(location.directory, out index))
			{
				return 0;
			}
			var entry = index.Get(location.name);
			return entry != null ? entry.version : 0;
		}

		/// <summary>
		/// True when the file is not downloaded, or downloaded at an older version.
		/// </summary>
		public bool UpdateAvailable(AssetLocation location)
		{
			var path = location.cachePath;
			if (!File.Exists(path))
			{
				return true;
			}
			return ReadCachedVersion(path) < GetLatestVersion(location);
		}

		/// <summary>
		/// Deletes the downloaded file and its version.
		/// </summary>
		public void DeleteCache(AssetLocation location)
		{
			var path = location.cachePath;
			try
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				if (File.Exists(path + VERSION_FILE_EXTENTION))
				{
					File.Delete(path + VERSION_FILE_EXTENTION);
				}
			}
			catch (Exception e)
			{
				logger.Error("failed to delete {0}: {1}", path, e.Message);
			}
			if (SingletonBehaviour<AssetDownloader>.Instance != null)
			{
				SingletonBehaviour<AssetDownloader>.Instance.DeleteCache(location);
			}
		}

		/// <summary>
		/// The files the directory's index lists.
		/// </summary>
		public IEnumerable<string> GetIds(string directory)
		{
			AssetIndex index;
			if (!m_indexes.TryGetValue(directory, out index))
			{
				return Enumerable.Empty<string>();
			}
			return index.getIds();
		}

		/// <summary>
		/// Downloads the file unless its current version is there; callback gets whether it is.
		/// </summary>
		public AssetDownloadingContext RequestDownload(AssetLocation location, LoadingPriority priority, Action<bool> callback)
		{
			if (UpdateAvailable(location))
			{
				DeleteCache(location);
			}
			var target = location.priority == priority ? location : AssetLocation.PreDownload(location, priority);
			return SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(target, callback);
		}

		void LoadIndexes(Action<string> onLoaded)
		{
			var directories = new HashSet<string>(m_versions.Keys);
			directories.Add(DEF_DIRECTORY);
			int remaining = directories.Count;
			bool succeeded = true;
			Action<string, bool> done = (directory, ok) => {
				succeeded &= ok;
				if (ok && onLoaded != null)
				{
					onLoaded(directory);
				}
				if (--remaining == 0)
				{
					FinishLoading(succeeded);
				}
			};
			foreach (var directory in directories)
			{
				var name = directory;
				if (name == DEF_DIRECTORY)
				{
					LoadDefIndex(ok => done(name, ok));
				}
				else
				{
					LoadIndex(name, ok => done(name, ok));
				}
			}
		}

		void FinishLoading(bool succeeded)
		{
			m_loading = false;
			var waiters = m_loadWaiters.ToArray();
			m_loadWaiters.Clear();
			foreach (var waiter in waiters)
			{
				waiter(succeeded);
			}
		}

		/// <summary>
		/// Loads the directory's index file, unless it is loaded at its current version.
		/// </summary>
		void LoadIndex(string directory, Action<bool> callback)
		{
			int version = GetVersionForDirectory(directory);
			int loaded;
			if (m_indexes.ContainsKey(directory) && m_loadedVersions.TryGetValue(directory, out loaded) && loaded == version)
			{
				callback(true);
				return;
			}
			var loader = SingletonBehaviour<AssetLoader>.Instance;
			if (loader == null)
			{
				logger.Error("no asset loader for the index of {0}", directory);
				callback(false);
				return;
			}
			loader.LoadAsset(AssetLocation.Index(directory), holder => {
				var container = holder.asset as AssetIndexContainer;
				if (container == null || container.assetIndex == null)
				{
					logger.Error("failed to load the index of {0}", directory);
					callback(false);
					return;
				}
				SetIndex(directory, container.assetIndex, version);
				holder.Release(INDEX_LABEL);
				callback(true);
			}, INDEX_LABEL);
		}

		/// <summary>
		/// Loads the definitions' index from the server, unless it is loaded at its current
		/// version.
		/// </summary>
		void LoadDefIndex(Action<bool> callback)
		{
			int version = GetVersionForDirectory(DEF_DIRECTORY);
			int loaded;
			if (m_indexes.ContainsKey(DEF_DIRECTORY) && m_loadedVersions.TryGetValue(DEF_DIRECTORY, out loaded))
			{
				// Loaded before the versions were known: it is the current one.
				if (loaded == 0)
				{
					m_loadedVersions[DEF_DIRECTORY] = loaded = version;
				}
				if (loaded == version)
				{
					callback.SafeInvoke(true);
					return;
				}
			}
			if (callback != null)
			{
				m_defIndexWaiters.Add(callback);
			}
			if (m_defIndexRequesting)
			{
				return;
			}
			m_defIndexRequesting = true;
			new DefIndex(version).RequestWithRetry((error, response) => {
				m_defIndexRequesting = false;
				bool ok = !error.hasError && response != null && response.assetIndex != null;
				if (ok)
				{
					SetIndex(DEF_DIRECTORY, response.assetIndex, version);
				}
				var waiters = m_defIndexWaiters.ToArray();
				m_defIndexWaiters.Clear();
				foreach (var waiter in waiters)
				{
					waiter(ok);
				}
			});
		}

		void SetIndex(string directory, AssetIndex index, int version)
		{
			AssetIndex old;
			m_indexes.TryGetValue(directory, out old);
			m_indexes[directory] = index;
			m_loadedVersions[directory] = version;
			if (old != null)
			{
				OnIndexUpdated(directory, old, index);
			}
		}

		static int ReadCachedVersion(string path)
		{
			var versionPath = path + VERSION_FILE_EXTENTION;
			try
			{
				using (var reader = new BinaryReader(File.OpenRead(versionPath)))
				{
					return reader.ReadInt32();
				}
			}
			catch (Exception)
			{
				// No version beside the file: older than any.
				return -1;
			}
		}
	}
}
