using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Assets;
using President.Batchings;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Draws a building (Building.sprite): it loads the model's sprite, puts each of its mesh
	/// segments into the shared batches, and applies the building's offset, scale, rotation and the
	/// colours of its colour providers to them.
	/// </summary>
	public class SpriteController : BuildingHandler
	{
		/// <summary>One mesh segment of the sprite, drawn through the batches.</summary>
		public class Segment
		{
			private readonly BatchingInstance m_instance = new BatchingInstance();

			public Segment(DevidedMesh mesh, Material material)
			{
				this.mesh = mesh;
				m_instance.mesh = mesh;
				m_instance.material = material;
				m_instance.layer = (int)mesh.index;
			}

			public DevidedMesh mesh { get; private set; }

			public BatchingInstance instance { get { return m_instance; } }

			public void SetColor(Color color, ColorEffect effect)
			{
				m_instance.color = color;
				m_instance.effect = new Vector2(effect.whiteAdd, effect.gray);
			}
		}

		[SerializeField] private Vector3 m_colliderScale = Vector3.one;
		[SerializeField] private Vector3 m_colliderPosition = Vector3.zero;

		private readonly List<Segment> m_segments = new List<Segment>();
		private BuildingSpriteHolder m_holder;
		private AssetLocation m_baseLocation;
		private AssetLocation m_materialLocation;
		private bool m_overridden;
		private int m_loadContext;

		private Color m_color = Color.white;
		private Vector2 m_offset;
		private float m_rotation;
		private Vector3 m_scale = Vector3.one;
		private float m_highlight;
		private Coroutine m_highlightRoutine;
		private BoxCollider m_collider;

		/// <summary>The base asset the building is drawn from.</summary>
		public AssetLocation location { get { return m_baseLocation; } }

		public RendererHook hook { get { return GetComponent<RendererHook>(); } }

		/// <summary>The building's collider; null until its sprite has loaded.</summary>
		public BoxCollider Collider { get { return m_collider; } }

		public Color color
		{
			get { return m_color; }
			set { m_color = value; ApplyColors(); }
		}

		/// <summary>Shift of the drawing from the building's cell, in local units.</summary>
		public Vector2 offset
		{
			get { return m_offset; }
			set { m_offset = value; ReplaceSegments(); }
		}

		/// <summary>Degrees the drawing is turned around the view axis.</summary>
		public float rotation
		{
			get { return m_rotation; }
			set { m_rotation = value; ReplaceSegments(); }
		}

		/// <summary>The bounds of the sprite's meshes, in local units; empty before it has loaded.</summary>
		public Rect spriteRect
		{
			get
			{
				var vertices = m_segments.Where(s => s.mesh.vertices != null).SelectMany(s => s.mesh.vertices).ToList();
				if (!vertices.Any()) return new Rect(0, 0, 0, 0);
				var xMin = vertices.Min(v => v.x);
				var yMin = vertices.Min(v => v.y);
				return new Rect(xMin, yMin, vertices.Max(v => v.x) - xMin, vertices.Max(v => v.y) - yMin);
			}
		}

		#region handler

		public override void Initialize(IBuildingModel model)
		{
			m_overridden = false;
			m_offset = Vector2.zero;
			m_rotation = 0f;
			m_scale = Vector3.one;
			m_color = Color.white;
			foreach (var provider in building.colorProviders)
			{
				provider.color.OnChange -= HandleColorChange;
				provider.color.OnChange += HandleColorChange;
			}
			LoadFor(model);
		}

		public override bool DispatchMultiple()
		{
			return true;
		}

		public override void OnUpdateBuilding(BuildingModel.Event evt)
		{
			if (!m_overridden) LoadFor(building.model);
			ApplyColors();
		}

		protected override void OnReleaseImpl()
		{
			foreach (var provider in building.colorProviders)
			{
				provider.color.OnChange -= HandleColorChange;
			}
			ClearSegments();
			ReleaseHolder();
			m_baseLocation = null;
			m_materialLocation = null;
		}

		private void OnDestroy()
		{
			ClearSegments();
			ReleaseHolder();
		}

		#endregion

		#region sprite

		/// <summary>Draws the building from other assets than its model's, until it is initialized again.</summary>
		public void ChangeSprite(AssetLocation baseAsset, AssetLocation materialAsset)
		{
			m_overridden = true;
			Load(baseAsset, materialAsset);
		}

		private void LoadFor(IBuildingModel model)
		{
			if (model == null) return;
			Load(model.baseAsset, model.materialAsset);
		}

		private void Load(AssetLocation baseAsset, AssetLocation materialAsset)
		{
			if (baseAsset == null || materialAsset == null) return;
			if (Same(baseAsset, m_baseLocation) && Same(materialAsset, m_materialLocation)) return;

			m_baseLocation = baseAsset;
			m_materialLocation = materialAsset;
			var context = ++m_loadContext;

			var loader = SingletonBehaviour<BuildingSpriteLoader>.Instance;
			if (loader == null) return;
			loader.Load(baseAsset, materialAsset, holder =>
			{
				// A later load or a release made this one stale.
				if (context != m_loadContext || !this)
				{
					loader.RequestRelease(holder);
					return;
				}
				ReleaseHolder();
				m_holder = holder;
				BuildSegments();
			});
		}

		private static bool Same(AssetLocation a, AssetLocation b)
		{
			if (a == null || b == null) return a == b;
			return a.hash == b.hash;
		}

		private void ReleaseHolder()
		{
			if (m_holder != null)
			{
				var loader = SingletonBehaviour<BuildingSpriteLoader>.Instance;
				if (loader != null) loader.RequestRelease(m_holder);
				else m_holder.Release();
				m_holder = null;
			}
		}

		private void BuildSegments()
		{
			ClearSegments();
			var baseAsset = m_holder.baseAsset;
			if (baseAsset == null || baseAsset.devidedMeshes == null) return;

			var manager = SingletonBehaviour<LayeredBatchingManager>.Instance;
			foreach (var mesh in baseAsset.devidedMeshes.OrderBy(m => m.index))
			{
				var segment = new Segment(mesh, m_holder.material);
				m_segments.Add(segment);
				if (manager != null) manager.Add(segment.instance);
			}

			if (m_collider == null)
			{
				m_collider = gameObject.GetComponent<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
			}
			ApplyCollider();
			ReplaceSegments();
			RepositionBalloonZ();
			ApplyColors();
			UpdateSelection();
		}

		private void ClearSegments()
		{
			var manager = SingletonBehaviour<LayeredBatchingManager>.Instance;
			foreach (var segment in m_segments)
			{
				if (manager != null) manager.Remove(segment.instance);
			}
			m_segments.Clear();
		}

		public void EachSegment(Action<Segment> action)
		{
			foreach (var segment in m_segments.ToList())
			{
				action(segment);
			}
		}

		#endregion

		#region placement

		public void SetScale(Vector3 scale)
		{
			m_scale = scale;
			ReplaceSegments();
		}

		/// <summary>Moves every segment to the building's place, with offset, rotation and scale.</summary>
		public void ReplaceSegments()
		{
			var matrix = transform.localToWorldMatrix
				* Matrix4x4.TRS(new Vector3(m_offset.x, m_offset.y, 0f), Quaternion.Euler(0f, 0f, m_rotation), m_scale);
			foreach (var segment in m_segments)
			{
				// Each segment keeps its own depth so the parts of a building sort among others.
				segment.instance.matrix = Matrix4x4.TRS(new Vector3(0f, 0f, segment.mesh.zOffset), Quaternion.identity, Vector3.one) * matrix;
			}
		}

		/// <summary>Puts the balloons at the sprite's balloon point, in front of the building.</summary>
		public void RepositionBalloonZ()
		{
			var root = building.balloonRoot;
			if (root == null) return;
			var point = m_holder != null && m_holder.baseAsset != null ? m_holder.baseAsset.balloonPosition : Vector3.zero;
			root.localPosition = new Vector3(point.x + m_offset.x, point.y + m_offset.y, -Mathf.Abs(point.z) - 100f);
		}

		public void SetColliderScale(Vector3 scale)
		{
			m_colliderScale = scale;
			ApplyCollider();
		}

		public void SetColliderPosition(Vector3 position)
		{
			m_colliderPosition = position;
			ApplyCollider();
		}

		private void ApplyCollider()
		{
			if (m_collider == null) return;
			var rect = spriteRect;
			m_collider.size = Vector3.Scale(new Vector3(rect.width, rect.height, 1f), m_colliderScale);
			m_collider.center = new Vector3(rect.center.x, rect.center.y, 0f) + m_colliderPosition;
		}

		#endregion

		#region colour

		/// <summary>Shows whether the building is selected.</summary>
		public void UpdateSelection()
		{
			ApplyColors();
		}

		/// <summary>Flashes the building white, fading over time seconds.</summary>
		public void Highlight(float time)
		{
			if (m_highlightRoutine != null) StopCoroutine(m_highlightRoutine);
			m_highlightRoutine = StartCoroutine(HighlightRoutine(time));
		}

		private IEnumerator HighlightRoutine(float time)
		{
			var startAt = Time.time;
			while (Time.time - startAt < time)
			{
				m_highlight = 1f - (Time.time - startAt) / time;
				ApplyColors();
				yield return null;
			}
			m_highlight = 0f;
			m_highlightRoutine = null;
			ApplyColors();
		}

		private void HandleColorChange(ColorContainer container)
		{
			ApplyColors();
		}

		/// <summary>
		/// The colour of every segment: the building's colour times each provider's colour, with
		/// the strongest white add and gray of them.
		/// </summary>
		private void ApplyColors()
		{
			var color = m_color;
			var whiteAdd = m_highlight;
			var gray = 0f;
			var providers = building != null ? building.colorProviders : null;
			if (providers != null)
			{
				foreach (var provider in providers)
				{
					var c = provider.color;
					color *= c.mulColor;
					whiteAdd = Mathf.Max(whiteAdd, c.whiteAdd);
					gray = Mathf.Max(gray, c.gray);
				}
			}
			if (building != null && building.selected)
			{
				whiteAdd = Mathf.Max(whiteAdd, 0.2f);
			}
			var effect = new ColorEffect(whiteAdd, gray);
			foreach (var segment in m_segments)
			{
				segment.SetColor(color, effect);
			}
		}

		#endregion
	}
}
