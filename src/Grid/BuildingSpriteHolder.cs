using President.Assets;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// The two loaded assets a building is drawn from: the base (meshes) and the material
	/// (texture). Release gives both back to the asset loader.
	/// </summary>
	public class BuildingSpriteHolder
	{
		private AssetHolder m_baseHolder;
		private AssetHolder m_materialHolder;

		public BuildingSpriteHolder(AssetLocation location, AssetHolder baseHolder, AssetHolder materialHolder)
		{
			this.location = location;
			m_baseHolder = baseHolder;
			m_materialHolder = materialHolder;
		}

		/// <summary>Where the base asset was loaded from.</summary>
		public AssetLocation location { get; private set; }

		public AssetHolder baseHolder { get { return m_baseHolder; } }

		public AssetHolder materialHolder { get { return m_materialHolder; } }

		public BuildingBaseAsset baseAsset
		{
			get { return m_baseHolder != null ? m_baseHolder.asset as BuildingBaseAsset : null; }
		}

		public BuildingMaterialAsset materialAsset
		{
			get { return m_materialHolder != null ? m_materialHolder.asset as BuildingMaterialAsset : null; }
		}

		public Material material
		{
			get { return materialAsset != null ? materialAsset.material : null; }
		}

		public bool isReleased { get { return m_baseHolder == null; } }

		public void Release()
		{
			if (m_baseHolder != null) m_baseHolder.RequestRelease();
			if (m_materialHolder != null) m_materialHolder.RequestRelease();
			m_baseHolder = null;
			m_materialHolder = null;
		}
	}
}
