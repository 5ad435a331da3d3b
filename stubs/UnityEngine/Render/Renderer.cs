// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, ParticleRenderer) and MeshFilter:
// they keep their materials and meshes and draw nothing.
namespace UnityEngine {
	public class Renderer : Component {
		Material[] m_sharedMaterials = new Material[0];

		public bool enabled { get; set; } = true;
		// Seen by the cameras in the last frame (EngineLoop sends the visibility messages).
		internal bool m_visible;

		public Material sharedMaterial {
			get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
			set {
				// A new array each time, so a copied renderer never shares the array with its source.
				var list = m_sharedMaterials.Length > 0 ? (Material[])m_sharedMaterials.Clone() : new Material[1];
				list[0] = value;
				m_sharedMaterials = list;
			}
		}

		public Material[] sharedMaterials {
			get { return (Material[])m_sharedMaterials.Clone(); }
			set { m_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// The first material, turned into this renderer's own copy on first use, as Unity does.
		public Material material {
			get { return m_sharedMaterials.Length > 0 ? Instance(0) : null; }
			set { sharedMaterial = value; }
		}

		// Every material, each turned into this renderer's own copy on first use.
		public Material[] materials {
			get {
				for (int i = 0; i < m_sharedMaterials.Length; i++) Instance(i);
				return (Material[])m_sharedMaterials.Clone();
			}
			set { sharedMaterials = value; }
		}

		// Replaces material i by a copy that belongs to this renderer, unless it already does.
		Material Instance(int i) {
			var source = m_sharedMaterials[i];
			if (source == null || source.m_owner == this) return source;
			var copy = new Material(source);
			copy.name = source.name + " (Instance)";
			copy.m_owner = this;
			var list = (Material[])m_sharedMaterials.Clone();
			list[i] = copy;
			m_sharedMaterials = list;
			return copy;
		}

		// The mesh whose bounds the renderer covers; none by default.
		internal virtual Mesh boundsMesh { get { return null; } }

		// World-space box around the mesh bounds, or an empty box at the object's position.
		public Bounds bounds {
			get {
				var mesh = boundsMesh;
				if (mesh == null) return new Bounds(transform.position, Vector3.zero);
				// The eight corners of the mesh box, taken to world space.
				var local = mesh.bounds;
				var toWorld = transform.localToWorldMatrix;
				var world = new Bounds(toWorld.MultiplyPoint3x4(local.min), Vector3.zero);
				for (int i = 1; i < 8; i++) {
					var corner = new Vector3((i & 1) != 0 ? local.max.x : local.min.x, (i & 2) != 0 ? local.max.y : local.min.y, (i & 4) != 0 ? local.max.z : local.min.z);
					world.Encapsulate(toWorld.MultiplyPoint3x4(corner));
				}
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer {
		internal override Mesh boundsMesh {
			get {
				var filter = GetComponent<MeshFilter>();
				return filter != null ? filter.sharedMesh : null;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer {
	}

	// Renderer of the legacy particle system.
	public class ParticleRenderer : Renderer {
	}

	public class MeshFilter : Component {
		public Mesh sharedMesh { get; set; }
	}
}
