/*
 * Serializable holder for mesh arrays. One constructor reads them from a Mesh, CopyTo writes
 * vertices, uv, colors, uv2 and triangles back into a Mesh, and Prewarm fills per-vertex colour
 * and uv2 defaults.
 */
using UnityEngine;
using System.Linq;
using President.Grid;

namespace President{
	/// <summary>
    /// 仮想メッシュクラス
    /// </summary>
	[System.Serializable]
	public class VirtualMesh
	{
		[SerializeField]
        /// <summary> 頂点情報 </summary>
		protected Vector3[] m_vertices;
		[SerializeField]
		protected Vector2[] m_uv;
		[SerializeField]
		protected int[] m_triangles;
		[SerializeField]
		protected Vector3[] m_normals;
		[SerializeField]
		protected Color[] m_colorBuffer;
		[SerializeField]
		protected Vector2[] m_uv2;	// WorldCoordinate from PannelCoordinate
		[SerializeField]
		protected BoneWeight[] m_boneWeights;
		[SerializeField]
		protected Matrix4x4[] m_bindposes;

		public VirtualMesh(){}

		public VirtualMesh(Mesh mesh)
		{
			m_vertices = mesh.vertices;
			m_colorBuffer = mesh.colors;
			m_uv = mesh.uv;
			m_uv2 = mesh.uv2;
			m_normals = mesh.normals;
			m_boneWeights = mesh.boneWeights;
			m_bindposes = mesh.bindposes;
			m_triangles = mesh.triangles;
		}

		public Vector3[] vertices
		{
			get{ return m_vertices; }
		}

		public Vector2[] uv
		{
			get{ return m_uv; }
		}

		public int[] triangles
		{
			get{ return m_triangles; }
		}

		public Vector3[] normals
		{
			get{ return m_normals; }
		}

		public Color[] colorBuffer
		{
			get{ return m_colorBuffer; }
		}

		public Vector2[] uv2
		{
			get{ return m_uv2; }
		}

		public BoneWeight[] boneWeights
		{
			get{ return m_boneWeights; }
		}

		public Matrix4x4[] bindposes
		{
			get{ return m_bindposes; }
		}

		public void CopyTo(Mesh mesh)
		{
			// Clear comes first and vertices are set before triangles, because Unity checks
			// triangle indices against the current vertex count.
			mesh.Clear();
			mesh.vertices = m_vertices;
			mesh.uv = m_uv;
			mesh.colors = m_colorBuffer;
			mesh.uv2 = m_uv2;
			mesh.triangles = m_triangles;
		}

		public void Prewarm()
		{
			// Gives one white colour and one zero uv2 per vertex, so both arrays match m_vertices
			// in length; m_vertices must already be set.
			m_colorBuffer = m_vertices.Select(x => Color.white).ToArray();
			m_uv2 = m_vertices.Select(x => new Vector2(0, 0)).ToArray();
		}
	}
}
