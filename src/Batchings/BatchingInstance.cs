using UnityEngine;

namespace President.Batchings
{
	/// <summary>
	/// One mesh drawn through a batching manager: its mesh data, material, placement and colour.
	/// Changing any of them tells the manager to rebuild its batch.
	/// </summary>
	public class BatchingInstance : ILayeredBatchingInstance
	{
		private VirtualMesh m_mesh;
		private Material m_material;
		private Matrix4x4 m_matrix = Matrix4x4.identity;
		private Color m_color = Color.white;
		private Vector2 m_effect;
		private bool m_visible = true;
		private int m_layer;

		public IBatchingManager manager { get; set; }

		public VirtualMesh mesh { get { return m_mesh; } set { m_mesh = value; Replace(); } }
		public Material material { get { return m_material; } set { m_material = value; Replace(); } }
		public Matrix4x4 matrix { get { return m_matrix; } set { m_matrix = value; Replace(); } }
		public Color color { get { return m_color; } set { m_color = value; Replace(); } }

		/// <summary>White add in x and gray in y, passed to the shader per vertex.</summary>
		public Vector2 effect { get { return m_effect; } set { m_effect = value; Replace(); } }

		public bool visible { get { return m_visible; } set { m_visible = value; Replace(); } }

		/// <summary>Draw order among batches of the same material.</summary>
		public int layer { get { return m_layer; } set { m_layer = value; Replace(); } }

		public LayerKey GetLayerKey()
		{
			return new LayerKey(m_material, m_layer);
		}

		private void Replace()
		{
			if (manager != null) manager.Replace(this);
		}
	}
}
