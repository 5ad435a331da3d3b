using System;
using System.Collections;
using UnityEngine;
using President;
using President.Views;

/// <summary>
/// A window of the UI. PanelManager parents it under one of the UI cameras and calls Show; the
/// panel plays its show animation, takes touches for its Buttons while it is in front, and on Hide
/// plays its hide animation, deactivates and reports the close.
/// </summary>
public abstract class Panel : PanelBase
{
	public enum Layer
	{
		NORMAL,
		FRONTMOST,
	}

	private enum Phase
	{
		Hidden,
		Showing,
		Shown,
		Hiding,
	}

	protected static Logger logger = new Logger("president.panel");

	[SerializeField]
	private Layer m_layer = Layer.NORMAL;
	[SerializeField]
	private GameObject m_foreground;
	[SerializeField]
	private PanelAnimation m_showAnimation;
	[SerializeField]
	private PanelAnimation m_hideAnimation;
	[SerializeField]
	private int m_holdRangeSqr = 400;

	private Phase m_phase = Phase.Hidden;
	private bool m_closed;
	private Camera m_guiCamera;

	private ButtonBase m_pressed;
	private Vector2 m_pressedAt;

	public event Action PanelShowing;
	public event Action PanelShowed;
	public event Action PanelHided;
	public event Action<Panel, bool> StartCloseAction;
	public event Action<Panel, bool> CloseAction;

	public Layer layer
	{
		get { return m_layer; }
		set { m_layer = value; }
	}

	/// <summary>
	/// The colour switcher of the camera the panel passes under while it animates; null otherwise.
	/// </summary>
	public WindowColorSwitcher ColorManager { get; set; }

	public Camera GUICamera
	{
		get
		{
			if (m_guiCamera == null)
			{
				m_guiCamera = GetComponentInParent<Camera>();
			}
			return m_guiCamera;
		}
		set { m_guiCamera = value; }
	}

	/// <summary>
	/// The part of the panel that the animations move; the whole panel when none is set.
	/// </summary>
	public GameObject Foreground
	{
		get { return m_foreground != null ? m_foreground : gameObject; }
	}

	/// <summary>
	/// False once the panel has started to hide for good, while it hides, or when destroyed.
	/// </summary>
	public bool isAvailable
	{
		get { return this != null && !m_closed && m_phase != Phase.Hiding; }
	}

	/// <summary>
	/// The panel has finished showing and is not hiding.
	/// </summary>
	public bool isShown
	{
		get { return m_phase == Phase.Shown; }
	}

	public bool isDontRebootable { get; set; }

	public bool needBlur
	{
		get { return GetType().GetAttribute<DontUseBlurAttribute>() == null; }
	}

	/// <summary>
	/// How far (squared, in pixels) a touch may move and still count as a press of its button.
	/// </summary>
	public int HoldRangeSqr
	{
		get { return m_holdRangeSqr; }
		set { m_holdRangeSqr = value; }
	}

	public void Show()
	{
		gameObject.SetActive(true);
		m_phase = Phase.Showing;

		OnPanelShowing();
		PanelShowing.SafeInvoke();

		StartCoroutine(new PanelAnimationApplier(this, m_showAnimation, () =>
		{
			m_phase = Phase.Shown;
			PanelShowed.SafeInvoke();
		}).Play());
	}

	public void Hide()
	{
		if (!isAvailable) return;
		StartHide(false);
	}

	/// <summary>
	/// Hides the panel without discarding it; PanelManager shows it again later.
	/// </summary>
	public void HideTemporary()
	{
		if (!isAvailable) return;
		StartHide(true);
	}

	/// <summary>
	/// Plays the hide animation between the start and the end of the close.
	/// </summary>
	protected virtual void StartHide(bool temporary)
	{
		OnStartBack(temporary);

		if (!gameObject.activeInHierarchy)
		{
			OnBackComplete(temporary);
			return;
		}
		StartCoroutine(new PanelAnimationApplier(this, m_hideAnimation, () => OnBackComplete(temporary)).Play());
	}

	protected void OnStartBack(bool temporary)
	{
		m_phase = Phase.Hiding;
		m_closed = !temporary;
		ProcessClear();

		OnPanelHideing(temporary);
		if (StartCloseAction != null) StartCloseAction(this, temporary);
	}

	protected void OnBackComplete(bool temporary)
	{
		m_phase = Phase.Hidden;

		if (!temporary)
		{
			Discard();
		}
		gameObject.SetActive(false);

		OnPanelHided(temporary);
		PanelHided.SafeInvoke();
		if (CloseAction != null) CloseAction(this, temporary);
	}

	protected virtual void OnPanelShowing()
	{
	}

	protected virtual void OnPanelHideing(bool temporary)
	{
	}

	protected virtual void OnPanelHided(bool temporary)
	{
	}

	/// <summary>
	/// Releases what the panel holds before it is destroyed.
	/// </summary>
	protected virtual void Discard()
	{
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
		ProcessInput();
	}

	/// <summary>
	/// Drops the press in progress without releasing its button, so that the touch can be handed
	/// to someone else (the grid, when a building is dragged out of the UI).
	/// </summary>
	public void ProcessClear()
	{
		if (m_pressed != null)
		{
			m_pressed.ResetPress();
		}
		m_pressed = null;
	}

	/// <summary>
	/// Sets the GUI colour of every renderer under target, the per-object form of the colour a
	/// WindowColorSwitcher sets for its whole camera.
	/// </summary>
	public void SetGlobalColor(Transform target, Color color)
	{
		foreach (var renderer in target.GetComponentsInChildren<Renderer>(true))
		{
			renderer.material.SetColor("_PresidentGUIColor", color);
		}
	}

	private void ProcessInput()
	{
		// No input while locked or while a show or hide animation plays (a panel that is simply
		// active, as the HUD, takes input too).
		if (isInputLocked || m_phase == Phase.Showing || m_phase == Phase.Hiding)
		{
			ProcessClear();
			return;
		}

		var touches = InputManager.touches;
		if (touches.Length == 0)
		{
			ProcessClear();
			return;
		}

		var touch = touches[0];
		switch (touch.phase)
		{
		case TouchPhase.Began:
			ProcessClear();
			m_pressed = FindButton(touch.position);
			if (m_pressed != null)
			{
				m_pressedAt = touch.position;
				m_pressed.OnPressed(touch.position);
			}
			break;

		case TouchPhase.Moved:
		case TouchPhase.Stationary:
			if (m_pressed == null) break;
			if ((touch.position - m_pressedAt).sqrMagnitude > m_holdRangeSqr)
			{
				ProcessClear();
				break;
			}
			m_pressed.OnMove(m_pressedAt, touch.position);
			break;

		case TouchPhase.Ended:
			if (m_pressed == null) break;
			var button = m_pressed;
			m_pressed = null;
			button.OnRelease(touch.position);
			break;

		case TouchPhase.Canceled:
			ProcessClear();
			break;
		}
	}

	/// <summary>
	/// The enabled Button of this panel under the screen position, if any.
	/// </summary>
	public ButtonBase FindButton(Vector2 screenPosition)
	{
		var camera = GUICamera;
		if (camera == null) return null;

		RaycastHit hit;
		if (!Physics.Raycast(camera.ScreenPointToRay(screenPosition), out hit)) return null;

		var button = hit.collider.GetComponent<ButtonBase>();
		if (button == null || !button.isEnabled) return null;
		if (button.GetComponentInParent<Panel>() != this) return null;
		return button;
	}
}
