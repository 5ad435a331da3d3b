using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using President.Tweening;

/// <summary>
/// A list that the finger drags along one axis. The objects sit one after the other under
/// ScrollTarget, each taking its size (the width given when added, or what its ScrollObject
/// reports); the box collider of the scroller is the visible window. A drag that starts in the
/// window moves ScrollTarget, a release lets it glide on and spring back inside [m_min, m_max].
/// </summary>
public class Scroller : MonoBehaviour
{
	/// <summary>
	/// An object of the list that wants to know when the list scrolls, or that sizes itself.
	/// </summary>
	public abstract class ScrollObject : MonoBehaviour
	{
		public virtual void ScrollStart()
		{
		}

		public virtual void ScrollFinish()
		{
		}

		public virtual void Scrolling()
		{
		}

		/// <summary>
		/// The object's length along the list; negative to keep the size it was added with.
		/// </summary>
		public virtual float GetSize()
		{
			return -1f;
		}
	}

	public class Item
	{
		public GameObject obj;
		public float size;
		public Vector3 offset;

		public float length
		{
			get
			{
				var scrollObject = obj != null ? obj.GetComponent<ScrollObject>() : null;
				var s = scrollObject != null ? scrollObject.GetSize() : -1f;
				return s >= 0 ? s : size;
			}
		}
	}

	[SerializeField]
	private GameObject m_scrollTarget;
	[SerializeField]
	private bool m_vertical;
	[SerializeField]
	private float m_deceleration = 5f;
	[SerializeField]
	private float m_spring = 10f;
	[SerializeField]
	private float m_dragThreshold = 10f;

	protected float m_min;
	protected float m_max;
	protected float m_speed;

	private readonly List<Item> m_items = new List<Item>();
	private float m_viewSize;
	private float m_contentSize;
	private bool m_touching;
	private bool m_dragging;
	private bool m_scrolling;
	private bool m_frozen;
	private Vector2 m_touchStart;
	private float m_touchStartPosition;
	private float? m_defaultPosition;
	private float m_defaultSize;

	public event Action OnStartScroll = () => { };
	public event Action OnEndScroll = () => { };

	public GameObject ScrollTarget
	{
		get { return m_scrollTarget != null ? m_scrollTarget : gameObject; }
	}

	public int ObjectCount
	{
		get { return m_items.Count; }
	}

	public Vector3 ScrollPosition
	{
		get { return ScrollTarget.transform.localPosition; }
		set { ScrollTarget.transform.localPosition = value; }
	}

	/// <summary>
	/// The length of the content along the axis.
	/// </summary>
	public float ScrollSize
	{
		get { return m_contentSize; }
	}

	private float position
	{
		get { var p = ScrollPosition; return m_vertical ? p.y : p.x; }
		set
		{
			var p = ScrollPosition;
			if (m_vertical) p.y = value;
			else p.x = value;
			ScrollPosition = p;
		}
	}

	protected virtual void Start()
	{
		ResetSize();
	}

	protected virtual void Update()
	{
		if (m_frozen) return;

		ProcessTouch();

		if (m_touching) return;

		var p = position;
		if (p > m_max || p < m_min)
		{
			var goal = Mathf.Clamp(p, m_min, m_max);
			position = Mathf.Lerp(p, goal, Mathf.Clamp01(m_spring * Time.deltaTime));
			m_speed = 0f;
			if (Mathf.Abs(position - goal) < 0.5f) position = goal;
		}
		else if (m_speed != 0f)
		{
			position = p + m_speed * Time.deltaTime;
			m_speed = Mathf.Lerp(m_speed, 0f, Mathf.Clamp01(m_deceleration * Time.deltaTime));
			if (Mathf.Abs(m_speed) < 1f) m_speed = 0f;
		}

		if (m_scrolling)
		{
			if (m_speed == 0f && position >= m_min && position <= m_max)
			{
				EndScroll();
			}
			else
			{
				ForEachObject(x => x.Scrolling());
			}
		}
	}

	private void ProcessTouch()
	{
		var touches = InputManager.touches;
		if (touches.Length == 0)
		{
			ReleaseTouch(Vector2.zero);
			return;
		}

		var touch = touches[0];
		if (touch.phase == TouchPhase.Began)
		{
			if (!Contains(touch.position)) return;
			m_touching = true;
			m_dragging = false;
			m_touchStart = touch.position;
			m_touchStartPosition = position;
			m_speed = 0f;
			return;
		}
		if (!m_touching) return;

		if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
		{
			ReleaseTouch(touch.deltaPosition);
			return;
		}

		var moved = ToLocal(touch.position) - ToLocal(m_touchStart);
		var along = m_vertical ? moved.y : moved.x;
		if (!m_dragging && Mathf.Abs(along) < m_dragThreshold) return;

		if (!m_dragging)
		{
			m_dragging = true;
			StartScroll();
		}
		position = m_touchStartPosition + along;
		ForEachObject(x => x.Scrolling());
	}

	private void ReleaseTouch(Vector2 lastDelta)
	{
		if (!m_touching) return;
		m_touching = false;
		if (!m_dragging) return;

		var delta = ToLocal(lastDelta) - ToLocal(Vector2.zero);
		m_speed = (m_vertical ? delta.y : delta.x) / Mathf.Max(Time.deltaTime, 1e-3f);
	}

	private void StartScroll()
	{
		if (m_scrolling) return;
		m_scrolling = true;
		OnStartScroll();
		ForEachObject(x => x.ScrollStart());
	}

	private void EndScroll()
	{
		if (!m_scrolling) return;
		m_scrolling = false;
		OnEndScroll();
		ForEachObject(x => x.ScrollFinish());
	}

	private void ForEachObject(Action<ScrollObject> action)
	{
		foreach (var item in m_items)
		{
			if (item.obj == null) continue;
			var scrollObject = item.obj.GetComponent<ScrollObject>();
			if (scrollObject != null) action(scrollObject);
		}
	}

	private Camera uiCamera
	{
		get { return GetComponentInParent<Camera>(); }
	}

	private bool Contains(Vector2 screenPosition)
	{
		var camera = uiCamera;
		var box = GetComponent<BoxCollider>();
		if (camera == null || box == null) return false;

		RaycastHit hit;
		if (!Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit)) return false;
		return hit.collider == box || hit.collider.transform.IsChildOf(transform);
	}

	/// <summary>
	/// A screen position in the local space of the scroller.
	/// </summary>
	private Vector3 ToLocal(Vector2 screenPosition)
	{
		var camera = uiCamera;
		if (camera == null) return screenPosition;
		return transform.InverseTransformPoint(camera.ScreenToWorldPoint(screenPosition));
	}

	/// <summary>
	/// Takes the window size from the box collider and the limits from the content.
	/// </summary>
	public void ResetSize()
	{
		var box = GetComponent<BoxCollider>();
		if (box != null)
		{
			m_viewSize = m_vertical ? box.size.y : box.size.x;
		}
		UpdateLimits();
	}

	private void UpdateLimits()
	{
		var over = Mathf.Max(0f, m_contentSize - m_viewSize);
		if (m_vertical)
		{
			m_min = 0f;
			m_max = over;
		}
		else
		{
			m_min = -over;
			m_max = 0f;
		}
	}

	/// <summary>
	/// Lines the objects up again, after one of them changed its size.
	/// </summary>
	public void Reposition()
	{
		float at = 0f;
		foreach (var item in m_items)
		{
			if (item.obj != null)
			{
				item.obj.transform.localPosition = item.offset + (m_vertical ? new Vector3(0f, -at, 0f) : new Vector3(at, 0f, 0f));
			}
			at += item.length;
		}
		m_contentSize = at;
		UpdateLimits();

		if (m_defaultPosition.HasValue && m_contentSize >= m_defaultSize)
		{
			position = ScrollPositionClamp(m_defaultPosition.Value, 0f);
			m_defaultPosition = null;
		}
	}

	public float ScrollPositionClamp(float value, float margin)
	{
		return Mathf.Clamp(value, m_min - margin, m_max + margin);
	}

	/// <summary>
	/// True when the list shows (within the margin) its last end.
	/// </summary>
	public bool IsPositionNearLast(float margin)
	{
		var last = m_vertical ? m_max : m_min;
		return Mathf.Abs(position - last) <= margin;
	}

	public IEnumerable<GameObject> GetObjects()
	{
		return m_items.Where(x => x.obj != null).Select(x => x.obj).ToList();
	}

	public int FindIndex(Func<Item, bool> match)
	{
		return m_items.FindIndex(x => match(x));
	}

	/// <summary>
	/// Adds a copy of the prefab at the end of the list and goes back to the start of the list.
	/// </summary>
	public GameObject AddObject(GameObject prefab, float size, Vector3 offset)
	{
		var obj = (GameObject)Instantiate(prefab);
		Add(obj, size, offset);
		position = m_vertical ? m_min : m_max;
		return obj;
	}

	/// <summary>
	/// Adds an object made by the caller at the end of the list, leaving the scroll where it is.
	/// </summary>
	public void AddClonedObjectWithoutResetPosition(GameObject obj, float size, Vector3 offset)
	{
		Add(obj, size, offset);
	}

	private void Add(GameObject obj, float size, Vector3 offset)
	{
		obj.transform.parent = ScrollTarget.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		m_items.Add(new Item { obj = obj, size = size, offset = offset });
		Reposition();
	}

	/// <summary>
	/// Lines the objects up and goes back to the start.
	/// </summary>
	public void Reset()
	{
		StopScroll();
		Reposition();
		position = m_vertical ? m_min : m_max;
	}

	/// <summary>
	/// Destroys the objects and goes back to the start.
	/// </summary>
	public void Clear()
	{
		foreach (var item in m_items)
		{
			if (item.obj != null) Destroy(item.obj);
		}
		m_items.Clear();
		m_speed = 0f;
		EndScroll();
		Reposition();
		position = m_vertical ? m_min : m_max;
	}

	/// <summary>
	/// Clears the list when its panel goes away.
	/// </summary>
	public void Discard()
	{
		Clear();
		m_defaultPosition = null;
	}

	/// <summary>
	/// Stops the list where it is and takes no more touches.
	/// </summary>
	public void Freeze()
	{
		StopScroll();
		m_frozen = true;
	}

	public void StopScroll()
	{
		m_speed = 0f;
		m_touching = false;
		m_dragging = false;
		EndScroll();
	}

	/// <summary>
	/// The scroll to restore once the content is as long as it was when the scroll was taken.
	/// </summary>
	public void SetDefaultPos(float scroll, float size)
	{
		m_defaultPosition = scroll;
		m_defaultSize = size;
	}

	/// <summary>
	/// Brings the object at the index to the start of the window.
	/// </summary>
	public void ScrollTo(int index, bool immediate)
	{
		if (index < 0 || index >= m_items.Count) return;

		var at = m_items.Take(index).Sum(x => x.length);
		var goal = ScrollPositionClamp(m_vertical ? at : -at, 0f);
		m_speed = 0f;
		if (immediate)
		{
			position = goal;
			return;
		}
		StartScroll();
		this.Tween(position, goal, 0.3f, x => position = x, Methods.easeOutQuad);
	}
}
