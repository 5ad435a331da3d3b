/*
 * One piece of a divided building mesh. Set copies geometry from a Mesh along with its index, z
 * offset and sprite UV rect. Prewarm then fills white vertex colors and a uv2 channel that holds
 * negated height.
 */
namespace President.Assets
{
	using System;
	using System.Linq;
	using UnityEngine;

	[Serializable]
	public class DevidedMesh : VirtualMesh
	{
		[SerializeField] int m_index;
		[SerializeField] float m_zOffset;
		[SerializeField] Rect m_rectInSprite;

		public float index { get { return m_index; }}
		public float zOffset { get { return m_zOffset; }}
		public Rect uvRectInSprite { get { return m_rectInSprite; }}

		public void Set(int idx, Mesh mesh, float zOffset, Rect rectInSprite)
		{
			m_index = idx;
			m_zOffset = zOffset;

			m_vertices = mesh.vertices;
			m_uv = mesh.uv;
			m_triangles = mesh.triangles;
			m_rectInSprite = rectInSprite;
		}

		public void Prewarm(BuildingBaseAsset asset)
		{
			m_colorBuffer = m_vertices.Select(x => Color.white).ToArray();
			// Road ("CB_rd") and "CB_rv" assets store negated height at every vertex. For others,
			// a vertex at y -0.2 gets (0, 0.2) and one at y 0.5 gets (0, 0).
			if(asset.name.StartsWith("CB_rd") || asset.name.StartsWith("CB_rv"))
				m_uv2 = m_vertices.Select(x => new Vector2(0, -x.y)).ToArray();
			else
				m_uv2 = m_vertices.Select(x => x.y < 0.0f ? new Vector2(0, -x.y) : new Vector2(0, 0)).ToArray();

		}
	}
}
