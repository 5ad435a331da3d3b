/*
 * Tracks one pending load. Each caller adds an observer with a callback, timeout and label, and
 * Finish gives the holder one reference per remaining observer before calling them all. Progress
 * shows downloading as the first three quarters and jumps to one on finish.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace President {
	public class AssetLoadingContext : IProgressable {
		float m_progress = 0f;
		int m_reserveCount = 0;

		class Observation {
			public float startAt;
			public Action<AssetHolder> callback;
			public int timeout;
			public string label;

			public Observation(Action<AssetHolder> callback, int timeout, string label) {
				this.startAt = Time.time;
				this.callback = callback;
				this.timeout = timeout;
				this.label = label;
			}
		}

		static Logger logger = new Logger("assets");

		public static readonly AssetLoadingContext nullContext = new AssetLoadingContext();
		
		List<string> m_labels = new List<string>();
		LinkedList<Observation> m_observers = new LinkedList<Observation>();

		public AssetLoadingContext() {
		}

		public AssetLoadingContext(AssetLocation location, string label) {
			this.location = location;
			this.label = label;
		}

		float IProgressable.value {
			get {
				return this.m_progress;
			}
		}

		public float downloadProgress {
			set {
				// Download covers 0 to 0.75 of overall progress; for example, half downloaded
				// reports 0.375.
				this.m_progress = value * 0.75f;
			}
		}

		public AssetBundle temporaryBundle {
			get;
			set;
		}

		public string label {
			get;
			private set;
		}

		public AssetLocation location {
			get;
			private set;
		}

		public void AddObserver(Action<AssetHolder> callback, int timeout, string label) {
			m_labels.Add(label);
			m_reserveCount += 1;
			m_observers.AddLast(new Observation(callback, timeout, label));
		}

		/// <summary>
		/// Walks a fixed count and saves Next before removing a node, so removal does not break the
		/// walk. A timeout of zero or less never expires. Timed-out observers get AssetHolder.NULL
		/// and lose their reserved reference.
		/// </summary>
		public void ProcessTimeouts() {
			if (m_observers.Count == 0) {
				return;
			}
			
			var iter = m_observers.First;
			var count = m_observers.Count;
			for (var i = 0; i < count; i++) {
				var node = iter;
				iter = node.Next;
				var observation = node.Value;
				if (Time.time - observation.startAt > observation.timeout && observation.timeout > 0) {
					m_observers.Remove(node);
					m_labels.Remove(observation.label);
					m_reserveCount -= 1;
					
					observation.callback(AssetHolder.NULL);
				}
			}
		}

		public void Finish(AssetHolder holder) {
			m_progress = 1;
			if (holder != null) {
				// m_labels and m_reserveCount stay in step. The holder starts at one; with two
				// observers it goes to three, and releasing the context's own label leaves two,
				// one per observer.
				for (var i = 0; i < m_reserveCount; ++i) {
					holder.Acquire(m_labels[i]);
				}
				holder.Release(label);	// remove temporary default label

				InvokeFinish(holder);
			}
			else {
				InvokeFinish(AssetHolder.NULL);	
			}
		}

		void InvokeFinish(AssetHolder holder) {
			foreach (var observer in m_observers) {
				try {
					// An exception from one callback is swallowed so the remaining callbacks still
					// run.
					observer.callback(holder);
				} catch (Exception e) {
					e.DetectUnsupportedException();
				}
			}
			m_observers.Clear();
		}
	}
}
