/*
 * Downloads asset files over HTTP into a local cache, using per-priority queues and a limit on
 * running downloads. For each location, RequestDownload attaches the callback to an existing
 * context keyed by location hash, answers at once for a cached file, or queues a new context under
 * its priority. While fewer than 15 are running, Update starts at most one queued context per
 * frame as a ProcessDownload coroutine. ProcessDownload fetches with retries and writes the bytes
 * on a worker thread through WriteToCache. It finally removes the context and fires its callbacks.
 * Cache presence and cache paths are memoized per location.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using President.Models;
using System.Linq;
using President.Networking;

namespace President
{
	public interface IAssetCachePathProvider
	{
		string GetCachePath(AssetLocation location);
	}

	public class AssetDownloader : SingletonBehaviour<AssetDownloader>, IAssetCachePathProvider
	{
		private static Logger logger = new Logger("assets");

		private static string ASSET_CACHE_ROOT { get { return  Path.Combine(Application.dataPath, "assets"); } }
		private string temporaryCachePath;
		/// <summary>
		/// Queues keyed by priority number; Update drains lower keys first.
		/// </summary>
		private Dictionary<int, BetterQueue<AssetDownloadingContext>> m_queue = new Dictionary<int, BetterQueue<AssetDownloadingContext>>();
		/// <summary>
		/// Contexts queued or running, keyed by location hash, so repeat requests share one
		/// download.
		/// </summary>
		private Dictionary<string, AssetDownloadingContext> m_downloadings = new Dictionary<string, AssetDownloadingContext>();
		/// <summary>
		/// Memo of IsCached results; DeleteCache removes an entry so the next check looks at the
		/// disk again.
		/// </summary>
		private Dictionary<AssetLocation, bool> m_cached = new Dictionary<AssetLocation, bool>();
		private Dictionary<AssetLocation, string> m_cachePath = new Dictionary<AssetLocation, string>();

		private StringBuilder m_builder = new StringBuilder(512);

		string IAssetCachePathProvider.GetCachePath(AssetLocation location)
		{
			string path = null;
			if (!m_cachePath.TryGetValue(location, out path))
			{
				string xpath = _GetCachePath(location);
				m_cachePath[location] = xpath;
				path = xpath;
			}
			return path;
		}

		private int MAX_PROCESSING { get { return 15; } }

		public int numProcessing { get; private set; }

		private void Awake()
		{
			this.temporaryCachePath = Application.temporaryCachePath;
		}

		public List<AssetDownloadingContext> RequestDownload(IEnumerable<AssetLocation> locations, System.Action<bool> callback)
		{
			List<AssetDownloadingContext> result = new List<AssetDownloadingContext>();
			bool succeeded = true;
			int loading = 0;
			// Starting the counter at 1 keeps callbacks that fire during the loop, such as for
			// cached files, from reaching zero early. With two locations where the first is
			// cached, the count goes 1, 2, back to 1 on its immediate callback, 2 for the second,
			// and 1 after the loop; the callback runs when the second finishes. An empty sequence
			// reports true at once.
			loading++;
			foreach (var location in locations)
			{
				loading++;
				System.Action<bool> c = (s) =>
				{
					succeeded &= s;
					loading--;
					if (loading <= 0)
					{
						callback(succeeded);
					}
				};
				var dling = RequestDownload(location, c);
				result.Add(dling);
			}
			loading--;
			if (loading <= 0)
			{
				callback(succeeded);
			}
			return result;
		}

		public AssetDownloadingContext RequestDownload(AssetLocation location, System.Action<bool> callback)
		{
			// Join an existing context when it already has an equal or more urgent (smaller)
			// priority, or has started and can no longer move queues.
			if (m_downloadings.ContainsKey(location.hash) && (m_downloadings[location.hash].priority <= (int)location.priority || m_downloadings[location.hash].started))
			{
				var context = m_downloadings[location.hash];
				context.OnFinish += callback;
				return context;
			}

			if (IsCached(location))
			{
				callback(true);
				return AssetDownloadingContext.nullContext;
			}

			AssetDownloadingContext ctx;

			// A queued context requested more urgently moves from its old queue to the new one.
			if (m_downloadings.ContainsKey(location.hash))
			{
				ctx = m_downloadings[location.hash];
				m_queue[ctx.priority].Remove(ctx);
				ctx.ChangePriority((int)location.priority);
			}
			else
			{
				ctx = new AssetDownloadingContext(location, (int)location.priority);
			}

			ctx.OnFinish += callback;

			if (!m_queue.ContainsKey((int)location.priority))
				m_queue.Add((int)location.priority, new BetterQueue<AssetDownloadingContext>());
			m_queue[(int)location.priority].Enqueue(ctx);

			m_downloadings[location.hash] = ctx;
			return ctx;
		}

		public bool IsCached(AssetLocation location)
		{
			// Without file system use everything counts as cached, so RequestDownload calls back
			// true at once.
			if (PlatformConstants.useFileSystem)
			{
				bool result = false;
				if (!m_cached.TryGetValue(location, out result))
				{
					bool free = _IsCached(location);
					m_cached[location] = free;
					result = free;
				}
				return result;
			}
			return true;
		}

		private bool _IsCached(AssetLocation location)
		{
			string fullPath = location.cachePath;
			// Zero-length files count as missing.
			return File.Exists(fullPath) && new FileInfo(fullPath).Length > 0;
		}


		public void DeleteCache(AssetLocation location)
		{
			if (location != null)
				m_cached.Remove(location);
		}

		public string GetURL(AssetLocation location)
		{
			string url = "http://" + SingletonBehaviour<Credentials>.Instance.assetHost + "/assets/4.5/" + PlatformConstants.platformDirectory + "/" + location.partialPath;
			return url;
		}

		private string _GetCachePath(AssetLocation location)
		{
			string url = location.url;

			bool isfile = url.StartsWith("file://");
			// The builder is shared, so it is emptied before each use.
			m_builder.Length = 0;
			m_builder.Append(temporaryCachePath);
			m_builder.Append("/");
			int index;
			if (isfile)
			{
				index = url.IndexOf("://") + 4;
				m_builder.Append(url, index, url.Length - index);
			}
			else
			{
				index = url.IndexOf('/', url.IndexOf("://") + 3) + 1;
				m_builder.Append(url, index, url.Length - index);
			}

			return m_builder.ToString();
		}

		private void Update()
		{
			// At most one download starts per frame; only priority keys 0 to 4 are scanned.
			if (this.numProcessing < this.MAX_PROCESSING)
			{
				AssetDownloadingContext context = null;
				for (int i = 0; i < 5; i++)
				{
					if (m_queue.ContainsKey(i))
					{
						BetterQueue<AssetDownloadingContext> queue = m_queue[i];
						if (queue.Count > 0)
						{
							context = queue.Dequeue();
							break;
						}
					}
				}
				if (context == null)
					return;
				StartCoroutine(this.ProcessDownload(context));
			}
		}

		private string GetURLParameter(AssetLocation location)
		{
			// The version query string is added only when the file system cache is in use.
			if (!PlatformConstants.useFileSystem)
				return string.Empty;
			else
				return "?v=" + location.GetLatestVersion();
		}

		public System.Exception WriteToCache(string cachePath, byte[] bytes, int version)
		{
			// Writing to a temporary file and then moving it means cachePath never holds a partly
			// written file. Exceptions from this part propagate; only those from writing the
			// version file are returned.
			var tmpPath = cachePath + "_tmp";
			System.IO.Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
			System.IO.File.WriteAllBytes(tmpPath, bytes);
			bytes = null;
			if (File.Exists(cachePath))
			{
				File.Delete(cachePath);
			}
			File.Move(tmpPath, cachePath);

			try
			{
				var versionPath = cachePath + AssetVersionManager.VERSION_FILE_EXTENTION;
				tmpPath = versionPath + "_tmp";
				// The version is stored as a single binary int beside the asset.
				using (var writer = new BinaryWriter(File.OpenWrite(tmpPath)))
				{
					writer.Write(version);
				}

				if (File.Exists(versionPath))
				{
					File.Delete(versionPath);
				}
				File.Move(tmpPath, versionPath);
			}
			catch (System.Exception e)
			{
				return e;
			}

			return null;
		}

		private IEnumerator ProcessDownload(AssetDownloadingContext context)
		{
			// Marking it started makes later requests for the same hash attach to it instead of
			// re-queuing.
			context.Start();
			this.numProcessing += 1;
			bool succeeded = false;
			bool downloaded = false;
			bool written = false;
			bool writeFinished = false;
			System.Exception ex = null;
			string cachePath;
			byte[] bytes = null;
			int version = 0;
			try
			{
				cachePath = context.location.cachePath;
				this.m_downloadings[context.hash] = context;
				bool doRetry;
				{
					RetryController controller = new RetryController(Constants.ASSET_DOWNLOADING_RETRY, Constants.ASSET_DOWNLOADING_TIMEOUT);
					do
					{
						bytes = null;
						logger.Debug("Start: " + context.location.url);
						// Yields a frame before each attempt.
						yield return null;
						doRetry = false;
						using (WWW www = new WWW(context.location.url + GetURLParameter(context.location)))
						{
							while (!www.isDone)
							{
								context.progress = www.progress;
								// On timeout polling stops; the request is disposed after its
								// result is checked as it stands.
								if (controller.IsTimeOut())
								{
									logger.Error("timeout: " + context.location.url);
									break;
								}
								yield return null;
							}

							if (string.IsNullOrEmpty(www.error))
							{
								// A response with no error but zero bytes counts as failed.
								if (www.bytesDownloaded == 0)
								{
									logger.Error("Not meet length");
								}
								else
								{
									context.progress = 1f;
									downloaded = true;
									bytes = www.bytes;
									version = context.location.latestVersion;
									logger.Debug("success to download: " + context.location.url);
								}
							}
							else
							{
								logger.Error("failt to download: " + www.error);
							}
						}

						// bytes is reset at the start of each attempt, so only the last attempt's
						// bytes are written.
						if (controller.ShouldRetry())
						{
							logger.Warning("=========================================================retry!!!");
							doRetry = true;
						}
					} while (doRetry);
				}

				if (bytes != null)
				{
					// The file write runs on a worker thread so it doesn't stall frames; the
					// coroutine polls writeFinished each frame, and succeeded is set in the
					// thread's finally.
					var thread = new System.Threading.Thread(_ =>
					{
						try
						{
							WriteToCache(cachePath, bytes, version);
							written = true;
						}
						catch (System.Exception e)
						{
							ex = e;
						}
						finally
						{
							writeFinished = true;
							succeeded = downloaded && written;
						}
					});
					thread.Start();
					while (true)
					{
						yield return null;
						if (writeFinished)
							break;
					}

					if (ex != null)
					{
						logger.Error("WriteAllBytes ERROR:" + ex.Message);
						SingletonBehaviour<Logging>.Instance.SendLog(ex.ToString());
					}
				}
				else
				{
					logger.Error("couldn't downloaded!: " + context.location.url);
				}
			}
			finally
			{
				// Runs on normal exit or exception, so the running count, the downloadings entry
				// and the callbacks are settled either way.
				this.m_downloadings.Remove(context.hash);
				this.numProcessing -= 1;
				context.Finish(succeeded);
			}
		}
	}
}
