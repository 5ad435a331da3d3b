using President.SpritePacker;

namespace President.Grid
{
	/// <summary>
	/// Keeps a building sprite loaded until disposed; unless unpack is set the sprite is also
	/// packed into the shared atlases.
	/// </summary>
	public class BuildingSpriteRequester : IRequester
	{
		/// <summary>Makes a requester for one sprite each time it is asked (AutoAssetHolder).</summary>
		public class Generator : IRequesterGenerator
		{
			private readonly AssetLocation m_baseAsset;
			private readonly AssetLocation m_materialAsset;
			private readonly bool m_unpack;

			public Generator(AssetLocation baseAsset, AssetLocation materialAsset, bool unpack)
			{
				m_baseAsset = baseAsset;
				m_materialAsset = materialAsset;
				m_unpack = unpack;
			}

			public IRequester Generate()
			{
				return new BuildingSpriteRequester(m_baseAsset, m_materialAsset, m_unpack);
			}
		}

		private BuildingSpriteHolder m_holder;
		private SlabbedSpriteHolder m_packed;
		private bool m_disposed;

		public BuildingSpriteRequester(AssetLocation baseAsset, AssetLocation materialAsset, bool unpack)
		{
			var loader = SingletonBehaviour<BuildingSpriteLoader>.Instance;
			if (loader == null) return;
			loader.Load(baseAsset, materialAsset, holder =>
			{
				if (m_disposed)
				{
					holder.Release();
					return;
				}
				m_holder = holder;
				if (!unpack && SlabPacker.Instance != null)
				{
					SlabPacker.Instance.Pack(baseAsset, holder, packed =>
					{
						if (m_disposed) packed.Release();
						else m_packed = packed;
					});
				}
			});
		}

		public void Dispose()
		{
			m_disposed = true;
			if (m_packed != null) m_packed.Release();
			if (m_holder != null) m_holder.Release();
			m_packed = null;
			m_holder = null;
		}
	}
}
