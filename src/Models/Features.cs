using System;
using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// The game features the tutorial can lock (GridFacade.features). A feature is available while
	/// nobody holds a lock on it; a locked feature is switched off or restricted by the code that
	/// checks it.
	/// </summary>
	public class Features
	{
		public class Feature
		{
			private readonly Locker m_locker;

			public Feature(FeatureType type)
			{
				this.type = type;
				m_locker = new Locker().SetLabel("feature:" + type);
			}

			public FeatureType type { get; private set; }

			public bool isLocked { get { return m_locker.isLocked; } }

			public bool isAvailable { get { return !m_locker.isLocked; } }

			public void Lock()
			{
				m_locker.Lock();
			}

			public void Unlock()
			{
				m_locker.Unlock();
			}

			public static implicit operator bool(Feature feature)
			{
				return feature != null && feature.isAvailable;
			}
		}

		private readonly Dictionary<FeatureType, Feature> m_features = new Dictionary<FeatureType, Feature>();

		public Features()
		{
			foreach (FeatureType type in Enum.GetValues(typeof(FeatureType)))
			{
				m_features[type] = new Feature(type);
			}
		}

		public Feature this[FeatureType type]
		{
			get { return m_features[type]; }
		}

		/// <summary>
		/// The placement restriction used while LIMIT_PLOT_CUSTOM is locked.
		/// </summary>
		public President.Tutorial.Defs.LimitPlotCustomInstruction limiter { get; set; }

		/// <summary>
		/// Argument of a locked feature. While SELECT_BUILDING is locked, a non-zero value is the
		/// buildingId of the only building that may be selected.
		/// </summary>
		public int param { get; set; }
	}
}
