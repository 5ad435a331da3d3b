/*
 * Schedules asset loads as a scene singleton, keyed by location hash. A hash that is already
 * loaded is acquired and answered at once, one already in flight gains an observer, and new
 * requests are queued by priority. Update starts queued loads up to five at a time, then applies
 * deferred releases and cleanup. Each load waits for the version manager's download, builds a
 * holder with AssetHolder.Create, runs its Load coroutine and hands the result to the context's
 * observers. Holders with a valid asset stay in the loaded table until their count drops to zero.
 */
using System;
using President.Views;
using System.Net.NetworkInformation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;
using President.Assets;

namespace President {
	public class AssetLoader : SingletonBehaviour<AssetLoader> {
		public const string defaultLabel = "default";
		const float cleanupInterval = 1f;
		const int maximumRequestAutoRelease = 60;

		/// <summary>
		/// Static so requests outlive a loader instance; the next instance's Awake releases them.
		/// </summary>
		static public List<AssetBundleCreateRequest> createRequests = new List<AssetBundleCreateRequest>();
		static readonly Logger logger = new Logger("assets");

		private int MAX_PROCESSING {
			get {
				return 5;
			}
		}

		public int numProcessing {
			get;
			private set;
		}

		public int count {
			get {
				return m_loadeds.Count;
			}
		}

		public bool IsLoading {
			get {
				return this.numProcessing > 0;
			}
		}

		public AssetVersionManager versionManager {
			get {
				return Singleton<AssetVersionManager>.Instance;
			}
		}

		bool m_toBeDestroyed = false;
		
		/// <summary>
		/// One queue per priority value; TryDequeue serves lower values first.
		/// </summary>
		Dictionary<int, BetterQueue<AssetLoadingContext>> m_queue = new Dictionary<int, BetterQueue<AssetLoadingContext>>();
		/// <summary>
		/// Loads that are queued or running, by hash. m_processings holds only those whose
		/// coroutine has started, so LoadAsset can tell whether a load may still be moved to
		/// another queue.
		/// </summary>
		Dictionary<string, AssetLoadingContext> m_loadings = new Dictionary<string, AssetLoadingContext>();
		Dictionary<string, AssetHolder> m_loadeds = new Dictionary<string, AssetHolder>();
		/// <summary>
		/// Releases deferred by RequestUnload, drained in Update.
		/// </summary>
		Queue<CTuple<string, AssetHolder>> m_unloadings = new Queue<CTuple<string, AssetHolder>>();
		Dictionary<string, LoadingPriority> m_processings = new Dictionary<string, LoadingPriority>();


		bool m_requestCleanup = false;
		float m_lastCleanup = 0f;
		int m_numRequestAutoRelease = 0;

		private void Awake() {
			// Generates one path only to create the shared temporary directory; this uses up one
			// counter value.
			var path = GenerateTemporaryPath();
			var directory = Path.GetDirectoryName(path);
			Directory.CreateDirectory(directory);

			// HACK: There is no way to release AssetBundleCreateRequest except
			// using the instance. After changing screens, release the bundle
			// now.
			if (createRequests.Count > 0) {
				// A copy is passed because the static list is cleared right away while the
				// coroutine iterates later.
				StartCoroutine(ReleasePreviousRequests(createRequests.ToList()));
				createRequests.Clear();
			}
		}

		IEnumerator ReleasePreviousRequests(List<AssetBundleCreateRequest> requests) {
			foreach (var r in requests) {
				while (!r.isDone) {
					yield return 0;
				}

				var bundle = r.assetBundle;
				if (bundle) {
					bundle.Unload(true);
				}
			}
		}

		public IEnumerable<AssetHolder> GetAll() {
			return m_loadeds.Values;
		}

		public AssetLoadingContext LoadAsset(AssetLocation location, Action<AssetHolder> callback, string label = defaultLabel, int timeout = 0) {
			if (m_toBeDestroyed) {
				return null;
			}

			AssetLoadingContext ctx;

			// A smaller priority value is more urgent, so an in-flight load at the same or a more
			// urgent priority just gains this observer.
			if (m_loadings.ContainsKey(location.hash) && m_loadings[location.hash].location.priority <= location.priority) {
				ctx = m_loadings[location.hash];
				ctx.AddObserver(callback, timeout, label);
				// Do not need to call LoadFromQueue
				return ctx;
			}

			AssetHolder holder;
			// Already loaded: take a reference for this caller and answer synchronously. The
			// shared null context is returned because nothing is pending.
			if (m_loadeds.ContainsKey(location.hash)) {
				holder = m_loadeds[location.hash];
				holder.Acquire(label);
				callback(holder);
				// Do not need to call LoadFromQueue
				return AssetLoadingContext.nullContext;
			}

			// An in-flight load reached here only when the new request has higher priority, so one
			// still queued moves to that priority's queue and keeps its earlier observers.
			if (m_loadings.ContainsKey(location.hash)) {
				ctx = m_loadings[location.hash];
				if (m_processings.ContainsKey(location.hash)) {
					ctx.AddObserver(callback, timeout, label);
					return ctx;
				}
				AcquireQueue(ctx.location.priority).Remove(ctx);
				ctx.location.ChangePriority(location.priority);
				ctx.AddObserver(callback, timeout, label);
			}
			else {
				ctx = new AssetLoadingContext(location, label);
				ctx.AddObserver(callback, timeout, label);
			}

			m_loadings[location.hash] = ctx;
			AcquireQueue(location.priority).Enqueue(ctx);

			LoadFromQueue();
			
			return ctx;
		}

		BetterQueue<AssetLoadingContext> AcquireQueue(LoadingPriority priority) {
			BetterQueue<AssetLoadingContext> queue = null;
			if (!m_queue.TryGetValue((int)priority, out queue)) {
				m_queue[(int)priority] = queue = new BetterQueue<AssetLoadingContext>();
			}
			return queue;
		}

		void Update() {
			LoadFromQueue();
			while (m_unloadings.Count > 0) {
				var o = m_unloadings.Dequeue();
				o.second.Release(o.first);
			}
			ProcessCleanup();
		}

		void LoadFromQueue() {
			while (TryDequeue())  {
			}
		}
		
		bool TryDequeue() {
			if (this.numProcessing < this.MAX_PROCESSING) {
				// Scans priorities 0 to 4 and starts one load from the first non-empty queue.
				for (int i = 0; i < 5; ++i) {
					LoadingPriority priority = (LoadingPriority)i;
					var queue = AcquireQueue(priority);
					if (queue.Count > 0) {
						var ctx = queue.Dequeue();
						// StartCoroutine runs ProcessLoad up to its first yield, so numProcessing
						// rises before this returns and LoadFromQueue stops at five running loads.
						StartCoroutine(this.ProcessLoad(ctx, priority));
						return true;
					}
				}
			}
			return false;
		}

		public static void RequestAutoRelease(bool full = false) {
			if (SingletonBehaviour<AssetLoader>.Instance) {
				// A full request adds 61, so the next ProcessCleanup passes the limit of 60 at
				// once. Otherwise it takes 61 single requests to trigger
				// Resources.UnloadUnusedAssets.
				SingletonBehaviour<AssetLoader>.Instance._RequestAutoRelease(full ? maximumRequestAutoRelease + 1 : 1);
			}
		}

		void _RequestAutoRelease(int cnt = 1) {
			m_numRequestAutoRelease += cnt;
		}
		
		public static void RequestCleanup () {
			if (SingletonBehaviour<AssetLoader>.Instance) {
				SingletonBehaviour<AssetLoader>.Instance._RequestCleanup();
			}
		}

		void _RequestCleanup() {
			m_requestCleanup = true;
		}

		void ProcessCleanup() {
			var now = Time.time;
			// A cleanup request is cleared no sooner than one second after the last one, and only
			// while no panel is showing.
			if (m_requestCleanup && (now - m_lastCleanup > cleanupInterval) && !PanelManager.Instance.IsShowing) {
				m_requestCleanup = false;
				m_lastCleanup = now;
			}

			if (m_numRequestAutoRelease > maximumRequestAutoRelease) {
				Resources.UnloadUnusedAssets();
				m_numRequestAutoRelease = 0;
			}
		}

		IEnumerator ProcessLoad(AssetLoadingContext context, LoadingPriority priority) {
			this.numProcessing += 1;
			this.m_processings[context.location.hash] = priority;

			string path = null;
			string lastBackingStore = null;
			bool completed = false;
			AssetHolder holder = null;
			Exception exception = null;
			AssetDownloadingContext downloadingContext = null;

			try {
				// completed |= x keeps the flag set once the callback has reported true.
				downloadingContext = this.versionManager.RequestDownload(context.location, priority, x => completed |= x);

				while (!completed) {
					if (downloadingContext != null)
					context.downloadProgress = downloadingContext.progress;
					yield return 0;
				}

				path = context.location.cachePath;
				lastBackingStore = path;

				try {
					holder = AssetHolder.Create(context.location, context.label);
				}
				catch (Exception e) {
					exception = e;
				}

				if (holder != null) {
					// Runs the holder's Load as a nested coroutine, so this waits until it
					// finishes.
					yield return holder.Load(context.location, context);
				}
			}
			finally {
				if (exception != null) {
					logger.Error("{0}, ({1})", exception, lastBackingStore);
				}

				// Runs even when creation throws. The slot is freed, the hash leaves both pending
				// tables, and observers are told; they receive AssetHolder.NULL if no holder was
				// created.
				this.numProcessing -= 1;
				this.m_loadings.Remove(context.location.hash);
				this.m_processings.Remove(context.location.hash);

				// Only holders that produced an asset are kept for later requests; the others
				// still go to the observers.
				if (holder != null && holder.HasValidAsset()) {
					this.m_loadeds[context.location.hash] = holder;
				}
				context.Finish(holder);
			}
		}

		/// <summary>
		/// A location counts as cached if it is in the cache or in streaming assets. When files are
		/// used and an update exists, the cache is deleted and false is returned.
		/// </summary>
		bool HasValidCache(AssetLoadingContext context) {
			// Cached
			var hasValidCache = false;
			hasValidCache |= context.location.isCached;
			hasValidCache |= context.location.isExistStreamingAssets;

			// Check updates
			if (hasValidCache && PlatformConstants.useFileSystem) {
				var updateAvailable = this.versionManager.UpdateAvailable(context.location);

				if (updateAvailable) {
					this.versionManager.DeleteCache(context.location);
					hasValidCache = false;
				}
			}
			
			return hasValidCache;
		}

		public void Unload(AssetHolder asset) {
			if (asset.IsEmpty()) return;
			asset.Unload();
			this.m_loadeds.Remove(asset.hash);	
		}

		public void RequestUnload(AssetHolder asset, string label = defaultLabel) {
			if (asset.IsEmpty()) return;
			this.m_unloadings.Enqueue(CTuple.Create(label, asset));
		}

		static int s_num = 0;
		public static string GenerateTemporaryPath() {
			// Paths are numbered by a static counter; for example, the third call yields
			// __bundleCache/3 under the temporary cache directory.
			var tempPath = Path.Combine(Application.temporaryCachePath, "__bundleCache/" + (++s_num));
			return tempPath;
		}

		/// <summary>
		/// Restarting the counter makes later paths reuse earlier names.
		/// </summary>
		public static void Reset() {
			s_num = 0;
		}

		/// <summary>
		/// The flag makes LoadAsset return null from now on. Loaded holders are unloaded from a
		/// copied list, because Unload removes entries from m_loadeds. In-flight loads have their
		/// temporary bundles unloaded.
		/// </summary>
		void OnDestroy() {
			m_toBeDestroyed = true;
			
			foreach (var asset in m_loadeds.Values.ToList()) {
				Unload(asset);
			}
			
			foreach (var request in m_loadings.Values) {
				try {
					if (request.temporaryBundle != null) {
						request.temporaryBundle.Unload(true);
					}
				}
				catch (Exception e) {
					e.DetectUnsupportedException();
					logger.Error("failed to unload: {0}", request);
				}
			}
		}
	}
}
