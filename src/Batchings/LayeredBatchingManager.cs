/*
 * Merges many small instance meshes into one mesh per LayerKey, each drawn by a child object that
 * uses the key's material. Add, Remove and Replace only change which batch holds an instance and
 * mark batches dirty. LateUpdate then rebuilds each dirty batch once, or destroys it if it has no
 * instances left. m_keys remembers the key each instance was filed under, so Replace can tell when
 * the key has changed and move the instance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Batchings
{
	/// <summary>
	/// Draws many small meshes (the segments of the buildings) as one mesh per material and layer.
	/// A batch is rebuilt in LateUpdate after one of its instances changed.
	/// </summary>
	public class LayeredBatchingManager : SingletonBehaviour<LayeredBatchingManager>, IBatchingManager
	{
		/// <summary>
		/// One merged mesh and the instances whose vertices it holds; dirty asks LateUpdate to
		/// rebuild it.
		/// </summary>
		private class Batch
		{
			public readonly List<BatchingInstance> instances = new List<BatchingInstance>();
			public GameObject gameObject;
			public Mesh mesh;
			public bool dirty;
		}

		private readonly Dictionary<LayerKey, Batch> m_batches = new Dictionary<LayerKey, Batch>();
		/// <summary>
		/// The key each instance was last filed under; it is also the membership test, so an
		/// instance is added at most once.
		/// </summary>
		private readonly Dictionary<BatchingInstance, LayerKey> m_keys = new Dictionary<BatchingInstance, LayerKey>();

		/// <summary>The materials of all batches.</summary>
		public IEnumerable<Material> Materials
		{
			// Keys with a null material are skipped, and a material shared by several layers is
			// listed once; ToList returns a snapshot.
			get { return m_batches.Keys.Select(x => x.material).Where(x => x != null).Distinct().ToList(); }
		}

		public void Add(BatchingInstance instance)
		{
			// Null instances and instances already added are ignored.
			if (instance == null || m_keys.ContainsKey(instance)) return;
			instance.manager = this;
			var key = instance.GetLayerKey();
			m_keys[instance] = key;
			var batch = Acquire(key);
			batch.instances.Add(instance);
			batch.dirty = true;
		}

		public void Remove(BatchingInstance instance)
		{
			LayerKey key;
			if (instance == null || !m_keys.TryGetValue(instance, out key)) return;
			m_keys.Remove(instance);
			instance.manager = null;
			Batch batch;
			if (m_batches.TryGetValue(key, out batch))
			{
				batch.instances.Remove(instance);
				batch.dirty = true;
			}
		}

		/// <summary>An instance changed: it moves to the batch of its key, and that batch is rebuilt.</summary>
		public void Replace(BatchingInstance instance)
		{
			LayerKey key;
			if (instance == null || !m_keys.TryGetValue(instance, out key)) return;
			var now = instance.GetLayerKey();
			// If the key changed, the instance leaves its old batch, which is marked dirty, and
			// joins the batch of its new key; otherwise only its own batch is rebuilt.
			if (!now.Equals(key))
			{
				Remove(instance);
				Add(instance);
				return;
			}
			m_batches[key].dirty = true;
		}

		private Batch Acquire(LayerKey key)
		{
			Batch batch;
			if (!m_batches.TryGetValue(key, out batch))
			{
				batch = new Batch();
				// The child object is named after the key's layer and parented under the manager,
				// and its material is fixed from the key when it is created.
				batch.gameObject = new GameObject("batch " + key.layer);
				batch.gameObject.transform.parent = transform;
				batch.mesh = new Mesh();
				batch.gameObject.AddComponent<MeshFilter>().sharedMesh = batch.mesh;
				batch.gameObject.AddComponent<MeshRenderer>().sharedMaterial = key.material;
				m_batches[key] = batch;
			}
			return batch;
		}

		private void LateUpdate()
		{
			// ToList copies the pairs because emptied batches are removed from the dictionary
			// inside the loop.
			foreach (var pair in m_batches.ToList())
			{
				var batch = pair.Value;
				if (!batch.dirty) continue;
				batch.dirty = false;
				if (batch.instances.Count == 0)
				{
					Destroy(batch.gameObject);
					m_batches.Remove(pair.Key);
					continue;
				}
				Rebuild(batch);
			}
		}

		private static void Rebuild(Batch batch)
		{
			var vertices = new List<Vector3>();
			var uv = new List<Vector2>();
			var uv2 = new List<Vector2>();
			var colors = new List<Color>();
			var triangles = new List<int>();

			foreach (var instance in batch.instances)
			{
				var mesh = instance.mesh;
				// Hidden instances and instances without a mesh add nothing, so a change of
				// visibility shows only after the batch is rebuilt.
				if (!instance.visible || mesh == null || mesh.vertices == null) continue;
				// The vertices of this instance start at offset; with a first instance of 4
				// vertices, the second one starts at 4.
				var offset = vertices.Count;
				foreach (var v in mesh.vertices)
				{
					// The instance's matrix moves each vertex into place, and the colour and
					// effect are copied to every vertex of the instance.
					vertices.Add(instance.matrix.MultiplyPoint3x4(v));
					colors.Add(instance.color);
					uv2.Add(instance.effect);
				}
				// The uvs are appended, then padded with zeros so every vertex has one when a mesh
				// has fewer uvs than vertices.
				if (mesh.uv != null) uv.AddRange(mesh.uv);
				while (uv.Count < vertices.Count) uv.Add(Vector2.zero);
				// Indices are shifted by offset, so the second instance's index 0 becomes 4 in the
				// example above.
				if (mesh.triangles != null) triangles.AddRange(mesh.triangles.Select(i => i + offset));
			}

			// Clear runs first so the new arrays are never checked against the old vertex and
			// triangle counts.
			batch.mesh.Clear();
			batch.mesh.vertices = vertices.ToArray();
			batch.mesh.uv = uv.ToArray();
			batch.mesh.uv2 = uv2.ToArray();
			batch.mesh.colors = colors.ToArray();
			batch.mesh.triangles = triangles.ToArray();
		}
	}
}
