using System.Linq;
using UnityEngine;
using President.Tweening;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// The orthographic camera over the city. Its position is the point it looks at; moves and zooms
	/// are tweened, the view is kept over the area's field, and a shake is added on top.
	/// </summary>
	public class GridCamera : SingletonBehaviour<GridCamera>
	{
		[SerializeField] private float m_pinchMin = 150f;
		[SerializeField] private float m_pinchMax = 450f;
		/// <summary>How far beyond the field's edge, in cells, the view may go.</summary>
		[SerializeField] private float m_margin = 4f;
		/// <summary>Where objects that follow the view (gauges over buildings) are put.</summary>
		[SerializeField] private Transform m_figureParent;

		private Vector3 m_center;
		private Vector3 m_shakeOffset;
		private bool m_hasCenter;
		private TweeningContext<Vector3> m_moveTween;
		private TweeningContext<float> m_zoomTween;
		private Coroutine m_shake;
		private RectArea m_boundsOf;
		private Vector2 m_boundsMin;
		private Vector2 m_boundsMax;

		public float PinchMin { get { return m_pinchMin; } }
		public float pinchMax { get { return m_pinchMax; } }

		public new Camera camera
		{
			get { return GetComponent<Camera>() ?? GetComponentInChildren<Camera>(); }
		}

		/// <summary>The orthographic size, which the pinch and ZoomTo change.</summary>
		public float zoomValue
		{
			get { return camera != null ? camera.orthographicSize : 0f; }
			private set { if (camera != null) camera.orthographicSize = Mathf.Clamp(value, m_pinchMin * 0.5f, m_pinchMax * 2f); }
		}

		/// <summary>The grid cell at the centre of the view.</summary>
		public Vector2 centerPos
		{
			get { return GridFacade.WorldToGrid(center); }
		}

		public Transform FigureParent
		{
			get { return m_figureParent != null ? m_figureParent : transform; }
		}

		public ScreenEffect ScreenEffect
		{
			get { return GetComponentsInChildren<ScreenEffect>(true).FirstOrDefault(); }
		}

		public Blur blur
		{
			get { return GetComponent<Blur>() ?? GetComponentsInChildren<Blur>(true).FirstOrDefault(); }
		}

		private Vector3 center
		{
			get
			{
				if (!m_hasCenter)
				{
					m_center = transform.position;
					m_hasCenter = true;
				}
				return m_center;
			}
			set
			{
				var clamped = Clamp(value);
				m_center = new Vector3(clamped.x, clamped.y, transform.position.z);
				m_hasCenter = true;
				Apply();
			}
		}

		private void Awake()
		{
			instance = this;
		}

		private void LateUpdate()
		{
			Apply();
		}

		private void Apply()
		{
			if (!m_hasCenter) return;
			transform.position = m_center + m_shakeOffset;
		}

		/// <summary>Keeps the centre over the field of the current area, with a margin.</summary>
		private Vector3 Clamp(Vector3 world)
		{
			var facade = SingletonBehaviour<GridFacade>.Instance;
			if (facade == null || facade.currentUser == null || facade.currentUser.area == null) return world;

			var area = facade.currentUser.area;
			var field = area.def != null ? area.def.maxSize : area.range;
			if (field != m_boundsOf)
			{
				m_boundsOf = field;
				m_boundsMin = new Vector2(field.x, field.y);
				m_boundsMax = new Vector2(field.maxX - 1, field.maxY - 1);
			}
			var grid = GridFacade.WorldToGrid(world);
			var min = m_boundsMin - Vector2.one * m_margin;
			var max = m_boundsMax + Vector2.one * m_margin;
			if (grid.x >= min.x && grid.x <= max.x && grid.y >= min.y && grid.y <= max.y) return world;

			var clamped = new Vector2(Mathf.Clamp(grid.x, min.x, max.x), Mathf.Clamp(grid.y, min.y, max.y));
			var back = GridFacade.GridToWorld(clamped);
			return new Vector3(back.x, back.y, world.z);
		}

		#region conversions

		public Vector2 WorldToScreen(Vector3 world)
		{
			var cam = camera;
			if (cam == null) return Vector2.zero;
			return cam.WorldToScreenPoint(world);
		}

		/// <summary>The point of the grid's plane under a screen position.</summary>
		public Vector3 ScreenToWorld(Vector2 screen)
		{
			var cam = camera;
			if (cam == null) return Vector3.zero;
			var facade = SingletonBehaviour<GridFacade>.Instance;
			var depth = facade != null ? facade.transform.position.z - cam.transform.position.z : cam.nearClipPlane;
			return cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, depth));
		}

		#endregion

		#region moves

		public void MoveTo(Vector3 world)
		{
			MoveTo(world, 0f, Methods.linear);
		}

		public void MoveTo(Vector3 world, float duration)
		{
			MoveTo(world, duration, Methods.easeOutQuad);
		}

		/// <summary>Looks at a world position; with a duration the view glides there.</summary>
		public void MoveTo(Vector3 world, float duration, TweeningContext.Method method)
		{
			StopMove();
			var target = new Vector3(world.x, world.y, transform.position.z);
			if (duration <= 0f)
			{
				center = target;
				return;
			}
			m_moveTween = this.Tween<Vector3>()
				.Value(center, target)
				.Duration(duration)
				.OnUpdate(x => center = x)
				.Curve(method)
				.Invoke();
		}

		public void MoveTo(Building building)
		{
			MoveTo(building, 0.5f, Methods.easeOutQuad);
		}

		/// <summary>Looks at the middle of a building's footprint.</summary>
		public void MoveTo(Building building, float duration, TweeningContext.Method method)
		{
			if (building == null || building.model == null) return;
			MoveToGrid(BuildingCenter(building), duration, method);
		}

		public void MoveToGrid(Vector2 grid)
		{
			MoveToGrid(grid, 0.5f, Methods.easeOutQuad);
		}

		public void MoveToGrid(Vector2 grid, float duration)
		{
			MoveToGrid(grid, duration, Methods.easeOutQuad);
		}

		public void MoveToGrid(Vector2 grid, float duration, TweeningContext.Method method)
		{
			MoveTo(GridFacade.GridToWorld(grid), duration, method);
		}

		/// <summary>Looks at a building and selects it once the camera has arrived.</summary>
		public void MoveAndSelectBuilding(Building building, float duration, TweeningContext.Method method)
		{
			if (building == null) return;
			MoveTo(building, duration, method);
			this.InvokeAfterSeconds(duration, () =>
			{
				if (building) SingletonBehaviour<GridInput>.Instance.SelectBuilding(building, true);
			});
		}

		public void ZoomTo(float size)
		{
			ZoomTo(size, 0f, Methods.linear);
		}

		public void ZoomTo(float size, float duration)
		{
			ZoomTo(size, duration, Methods.easeOutQuad);
		}

		public void ZoomTo(float size, float duration, TweeningContext.Method method)
		{
			if (m_zoomTween != null) m_zoomTween.Stop();
			m_zoomTween = null;
			if (duration <= 0f)
			{
				zoomValue = size;
				return;
			}
			m_zoomTween = this.Tween<float>()
				.Value(zoomValue, size)
				.Duration(duration)
				.OnUpdate(x => zoomValue = x)
				.Curve(method)
				.Invoke();
		}

		/// <summary>Pans by a finger movement on the screen; the ground follows the finger.</summary>
		public void Scroll(Vector2 screenDelta)
		{
			StopMove();
			var from = ScreenToWorld(Vector2.zero);
			var to = ScreenToWorld(screenDelta);
			center = center - (to - from);
		}

		/// <summary>Zooms by a pinch: a ratio above 1 zooms out. The size stays within the pinch limits.</summary>
		public void Pinch(float ratio)
		{
			if (m_zoomTween != null) m_zoomTween.Stop();
			m_zoomTween = null;
			zoomValue = Mathf.Clamp(zoomValue * ratio, m_pinchMin, m_pinchMax);
		}

		private void StopMove()
		{
			if (m_moveTween != null) m_moveTween.Stop();
			m_moveTween = null;
		}

		private static Vector2 BuildingCenter(Building building)
		{
			var shape = building.model.GetRotatedShape();
			return building.model.pos + (shape - Vector2.one) * 0.5f;
		}

		#endregion

		#region shake

		public void Shake(float time)
		{
			ShakeRandom(time, 6f);
		}

		/// <summary>Shakes the view by up to power units, fading out over time.</summary>
		public void ShakeRandom(float time, float power)
		{
			if (m_shake != null) StopCoroutine(m_shake);
			m_shake = StartCoroutine(ShakeRoutine(time, power));
		}

		private System.Collections.IEnumerator ShakeRoutine(float time, float power)
		{
			var startAt = Time.time;
			while (Time.time - startAt < time)
			{
				var rest = 1f - (Time.time - startAt) / time;
				m_shakeOffset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * power * rest;
				Apply();
				yield return null;
			}
			m_shakeOffset = Vector3.zero;
			Apply();
			m_shake = null;
		}

		#endregion

		/// <summary>A picture of the screen as it is now, for sharing.</summary>
		public Texture2D TakeScreensShotTexture2D()
		{
			var texture = new Texture2D(Screen.width, Screen.height);
			texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			texture.Apply(false, false);
			return texture;
		}
	}
}
