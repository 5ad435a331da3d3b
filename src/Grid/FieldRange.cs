using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// A coloured rectangle on the ground: the footprint under a building or its ghost, or a frame
	/// the player drags. With a model it follows the model's cells; without one it stays where
	/// SetPosition puts it.
	/// </summary>
	public class FieldRange : MonoBehaviour
	{
		[SerializeField] private GameObject m_range;
		[SerializeField] private Color m_color = Color.white;

		private IBuildingModel m_model;
		private Vector2 m_pos;
		private Vector2 m_shape = Vector2.one;
		private Coroutine m_blink;

		/// <summary>The object that carries the rectangle's renderer.</summary>
		public GameObject Range
		{
			get { return m_range != null ? m_range : gameObject; }
		}

		public IBuildingModel model { get { return m_model; } }

		public Vector2 pos { get { return m_model != null ? m_model.pos : m_pos; } }

		/// <summary>The cells the rectangle covers.</summary>
		public RectArea area
		{
			get { return m_model != null ? m_model.GetArea() : new RectArea(m_pos, m_shape); }
		}

		public Color color
		{
			get { return m_color; }
			set
			{
				m_color = value;
				ApplyColor(value);
			}
		}

		/// <summary>Places the rectangle under parent, following model when one is given.</summary>
		public void Initialize(GridFacade facade, IBuildingModel model, Transform parent)
		{
			if (m_model != null) m_model.OnEvent -= HandleModelEvent;
			m_model = model;
			transform.parent = parent != null ? parent : facade.transform;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			if (m_model != null)
			{
				m_model.OnEvent += HandleModelEvent;
				m_shape = m_model.GetRotatedShape();
			}
			Reposition();
		}

		public void SetPosition(Vector2 pos)
		{
			m_pos = pos;
			Reposition();
		}

		/// <summary>Shows the rectangle with the given size in cells; blink makes it flash.</summary>
		public void Show(Vector2 shape, bool blink)
		{
			m_shape = shape;
			gameObject.SetActive(true);
			Reposition();
			if (blink) Blink(0.5f);
		}

		/// <summary>Flashes the rectangle, one flash per interval, until it is hidden.</summary>
		public void Blink(float interval)
		{
			if (m_blink != null) StopCoroutine(m_blink);
			m_blink = StartCoroutine(BlinkRoutine(interval));
		}

		private System.Collections.IEnumerator BlinkRoutine(float interval)
		{
			var on = true;
			while (true)
			{
				var c = m_color;
				c.a = on ? m_color.a : m_color.a * 0.2f;
				ApplyColor(c);
				on = !on;
				yield return new WaitForSeconds(Mathf.Max(0.05f, interval * 0.5f));
			}
		}

		private void HandleModelEvent(BuildingModel.Event evt)
		{
			m_shape = m_model.GetRotatedShape();
			Reposition();
		}

		/// <summary>
		/// Centres the rectangle on its cells, on the ground-effect layer, wherever it is parented;
		/// the Range object is scaled to the size in cells.
		/// </summary>
		private void Reposition()
		{
			var origin = pos;
			var center = new Vector3(origin.x + (m_shape.x - 1f) * 0.5f, origin.y + (m_shape.y - 1f) * 0.5f, 0f);
			var local = GridFacade.GridToLocal(center) + GridLayer.GROUND_EFFECT.ToVector();
			var facade = SingletonBehaviour<GridFacade>.Instance;
			transform.position = facade != null ? facade.transform.TransformPoint(local) : local;
			Range.transform.localScale = new Vector3(m_shape.x, m_shape.y, 1f);
		}

		private void ApplyColor(Color c)
		{
			var r = Range.renderer;
			if (r != null) r.material.color = c;
		}

		private void OnDestroy()
		{
			if (m_model != null) m_model.OnEvent -= HandleModelEvent;
		}
	}
}
