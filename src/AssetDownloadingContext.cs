/*
 * Tracks one asset download's priority, progress and completion, and passes the result to every
 * callback attached through OnFinish.
 */
using UnityEngine;
using System;

namespace President
{
	public class AssetDownloadingContext : IProgressable
	{
		/// <summary>
		/// Shared, already finished context with full progress, returned for assets that are
		/// already cached.
		/// </summary>
		public readonly static AssetDownloadingContext nullContext = new AssetDownloadingContext(true);

		public event Action<bool> OnFinish;
		public AssetLocation location { get; private set; }
		public bool finished { get; private set; }
		public int priority { get; private set; }
		public bool started { get; private set; }
		public float progress { get; set; }

		public string hash { get { return location.hash; } }
		float IProgressable.value { get { return this.progress; } }

		private AssetDownloadingContext()
		{
			// OnFinish starts as a no-op so it is not null before Finish.
			this.OnFinish = (x) => { };
		}

		private AssetDownloadingContext(bool finished)
		{
			this.OnFinish = (x) => { };
			this.finished = finished;
			this.progress = 1f;
		}

		public AssetDownloadingContext(AssetLocation location, int priority = 0)
		{
			this.OnFinish = (x) => { };
			this.location = location;
			this.priority = priority;
		}

		public void Start()
		{
			this.started = true;
		}

		public void ChangePriority(int priority)
		{
			this.priority = priority;
		}

		public void Finish(bool succeeded)
		{
			// Handlers are cleared after running, so each attached callback gets the result once.
			this.OnFinish.SafeInvoke(succeeded);
			this.OnFinish = null;
			this.finished = true;
		}
	}
}
