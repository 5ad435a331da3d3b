// Stand-in for Unity's Mesh and BoneWeight: a mesh keeps copies of its vertex arrays and its bounds.
// Nothing is uploaded or drawn.
namespace UnityEngine {
	public class Mesh : Object {
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Vector2[] m_uv2 = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];
		BoneWeight[] m_boneWeights = new BoneWeight[0];
		Matrix4x4[] m_bindposes = new Matrix4x4[0];

		public Mesh() {
			name = "";
		}

		// Getters hand out copies and setters take copies, as Unity does; a null array counts as empty.
		static T[] Clone<T>(T[] array) { return array == null ? new T[0] : (T[])array.Clone(); }

		public Vector3[] vertices { get { return Clone(m_vertices); } set { m_vertices = Clone(value); } }

		public Vector3[] normals { get { return Clone(m_normals); } set { m_normals = Clone(value); } }
		public Vector2[] uv { get { return Clone(m_uv); } set { m_uv = Clone(value); } }
		public Vector2[] uv2 { get { return Clone(m_uv2); } set { m_uv2 = Clone(value); } }
		public Color[] colors { get { return Clone(m_colors); } set { m_colors = Clone(value); } }

		// Setting the triangles also fits the bounds around the vertices, as Unity does.
		public int[] triangles {
			get { return Clone(m_triangles); }
			set {
				m_triangles = Clone(value);
				RecalculateBounds();
			}
		}

		public BoneWeight[] boneWeights { get { return Clone(m_boneWeights); } set { m_boneWeights = Clone(value); } }
		public Matrix4x4[] bindposes { get { return Clone(m_bindposes); } set { m_bindposes = Clone(value); } }

		public Bounds bounds { get; set; }

		// Empties every array and the bounds.
		public void Clear() {
			m_vertices = new Vector3[0];
			m_normals = new Vector3[0];
			m_uv = new Vector2[0];
			m_uv2 = new Vector2[0];
			m_colors = new Color[0];
			m_triangles = new int[0];
			m_boneWeights = new BoneWeight[0];
			m_bindposes = new Matrix4x4[0];
			bounds = default(Bounds);
		}

		// Fits the bounds around the vertices.
		void RecalculateBounds() {
			if (m_vertices.Length == 0) {
				bounds = default(Bounds);
				return;
			}
			Vector3 min = m_vertices[0], max = m_vertices[0];
			foreach (var v in m_vertices) {
				min = Vector3.Min(min, v);
				max = Vector3.Max(max, v);
			}
			var fitted = new Bounds();
			fitted.SetMinMax(min, max);
			bounds = fitted;
		}
	}

	// Up to four bones, and their weights, that move one vertex.
	public struct BoneWeight {
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
	}
}
