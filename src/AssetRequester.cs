using System;

namespace President
{
	/// <summary>
	/// Loads the asset set on it and holds it until another is set or it is disposed;
	/// OnUpdateHolder gets each holder as it arrives (AssetHolder.NULL when loading failed or
	/// timed out).
	/// </summary>
	public class AssetRequester : IRequester
	{
		const string LABEL = "requester";

		static readonly Logger logger = new Logger("assets");

		readonly int m_timeout;
		readonly LoadingPriority? m_priority;

		AssetLocation m_asset;
		AssetHolder m_holder;
		// Grows with every new asset, so a holder that arrives for an earlier one is let go.
		int m_generation;

		public event Action<AssetHolder> OnUpdateHolder = delegate { };

		public AssetRequester() : this(0)
		{
		}

		/// <summary>
		/// A load that takes longer than timeout seconds (0: no limit) gives AssetHolder.NULL.
		/// </summary>
		public AssetRequester(int timeout)
		{
			m_timeout = timeout;
		}

		/// <summary>
		/// Loads every asset at priority, whatever its location says.
		/// </summary>
		public AssetRequester(LoadingPriority priority) : this(0)
		{
			m_priority = priority;
		}

		/// <summary>
		/// Starts loading location at once.
		/// </summary>
		public AssetRequester(AssetLocation location) : this(0)
		{
			asset = location;
		}

		/// <summary>
		/// The holder of the asset, null until it has arrived.
		/// </summary>
		public AssetHolder holder
		{
			get { return m_holder; }
		}

		public AssetLocation asset
		{
			get { return m_asset; }
			set
			{
				if (Equals(m_asset, value))
				{
					return;
				}
				ReleaseHolder();
				m_asset = value;
				++m_generation;
				if (value != null)
				{
					Load(value, m_generation);
				}
			}
		}

		/// <summary>
		/// Lets go of the asset; a load still running is let go when it ends.
		/// </summary>
		public void Dispose()
		{
			++m_generation;
			m_asset = null;
			ReleaseHolder();
		}

		void Load(AssetLocation location, int generation)
		{
			var loader = SingletonBehaviour<AssetLoader>.Instance;
			if (loader == null)
			{
				logger.Error("no asset loader for {0}", location);
				OnUpdateHolder(AssetHolder.NULL);
				return;
			}
			if (m_priority.HasValue)
			{
				location = AssetLocation.PreDownload(location, m_priority.Value);
			}
			loader.LoadAsset(location, holder => {
				if (generation != m_generation)
				{
					if (!holder.IsEmpty())
					{
						holder.RequestRelease(LABEL);
					}
					return;
				}
				m_holder = holder;
				OnUpdateHolder(holder);
			}, LABEL, m_timeout);
		}

		void ReleaseHolder()
		{
			if (!m_holder.IsEmpty())
			{
				m_holder.RequestRelease(LABEL);
			}
			m_holder = null;
		}
	}
}
