using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// Turns the touches on the city into grid events: taps on cells and buildings, holds, drags of
	/// the building or frame being moved, and camera scroll and pinch. The current grid mode sets
	/// which events are raised (SetMode) and listens to them.
	/// </summary>
	public class GridInput : SingletonBehaviour<GridInput>, ILockable
	{
		/// <summary>Seconds a building must be held for OnHoldBuilding to reach 1.</summary>
		public const float HoldDuration = 0.8f;
		/// <summary>Screen distance, in inches, after which a press counts as a drag.</summary>
		public const float DragThresholdInch = 0.08f;
		/// <summary>Screen distance, in inches, within which a tap reaches a character.</summary>
		public const float CharacterTapRadiusInch = 0.2f;

		private enum Gesture
		{
			NONE,
			PRESS,
			SCROLL,
			PINCH,
			MOVE_OBJECT,
			MOVE_RANGE,
			HOLD_ATTACKER,
			HELD,
		}

		public event Action<Vector2, Building> OnTap = (p, b) => { };
		public event Action<global::Grid> OnSelectField = g => { };
		public event Action<Building, bool> OnSelectBuilding = (b, a) => { };
		public event Action<Building, float> OnHoldBuilding = (b, v) => { };
		public event Action<Building, Vector2> OnGrabBuilding = (b, p) => { };
		public event Action OnRelease = () => { };
		public event Action<FieldRange, Vector2> OnSelectRange = (r, p) => { };
		public event Action<Vector2> OnMoveHoldAttacker = p => { };
		public event Action<Vector2> OnReleaseAttacker = p => { };
		public event Action OnProcessObject = () => { };
		public event Action<Vector2, float> OnProcessScroll = (d, t) => { };

		private readonly Locker m_locker = new Locker().SetLabel("GridInput");

		// Input flags set by the current mode.
		private bool m_tap;
		private bool m_release;
		private bool m_tapBuilding;
		private bool m_hold;
		private bool m_moveHold;

		private Gesture m_gesture = Gesture.NONE;
		private Vector2 m_beganAt;
		private Vector2 m_lastPosition;
		private float m_beganTime;
		private Building m_pressed;
		private float m_pinchDistance;

		public Locker locker { get { return m_locker; } }

		/// <summary>The touches of the last frame the grid processed.</summary>
		public President.Touch[] lastTouches { get; private set; }

		public Building selectedBuilding { get; private set; }

		/// <summary>The building selected last, kept after it is unselected; the info buttons act on it.</summary>
		public Building lastSelectedBuilding { get; private set; }

		/// <summary>The building under a finger that is being held.</summary>
		public Building holdingBuilding { get; set; }

		/// <summary>The building a drag moves instead of scrolling the camera.</summary>
		public Building moveTarget { get; set; }

		/// <summary>The frame a drag moves instead of scrolling the camera.</summary>
		public FieldRange moveRange { get; set; }

		public bool selected { get { return selectedBuilding != null; } }

		public bool isLocked { get { return m_locker.isLocked; } }

		private GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; } }
		private GridCamera gridCamera { get { return SingletonBehaviour<GridCamera>.Instance; } }

		private void Awake()
		{
			instance = this;
		}

		public void Lock()
		{
			m_locker.Lock();
		}

		public void Unlock()
		{
			m_locker.Unlock();
		}

		/// <summary>
		/// Which events the current mode receives. The positional order is tap, release, tapBuilding,
		/// hold, moveHold; some modes name them drag (scrolling and release), select (building taps),
		/// touch (grabbing and holding buildings) and visitorModeSelect (dragging the moved object).
		/// </summary>
		public void SetMode(bool tap = false, bool release = false, bool tapBuilding = false, bool hold = false, bool moveHold = false,
		                    bool drag = false, bool select = false, bool touch = false, bool visitorModeSelect = false)
		{
			m_tap = tap;
			m_release = release || drag;
			m_tapBuilding = tapBuilding || select;
			m_hold = hold || touch;
			m_moveHold = moveHold || visitorModeSelect;
			// A gesture in progress goes on: a drag that starts a mode carries over into it.
		}

		#region selection

		/// <summary>
		/// Selects a building as a tap on it would. Selecting the selected building again unselects
		/// it. While SELECT_BUILDING is locked only the building the lock names may be selected,
		/// unless force is set.
		/// </summary>
		public void SelectBuilding(Building building, bool enableAnimation = true, bool force = false)
		{
			if (building != null && !force && !IsSelectable(building)) return;

			selectedBuilding = (building != null && building == selectedBuilding) ? null : building;
			if (building != null)
			{
				lastSelectedBuilding = building;
			}
			OnSelectBuilding(building, enableAnimation);
		}

		public void SelectLastSelectedBuilding()
		{
			var building = lastSelectedBuilding;
			if (!building) return;
			selectedBuilding = null;
			SelectBuilding(building, false);
		}

		public void UnselectBuilding()
		{
			if (facade != null && facade.features[FeatureType.UNSELECT_BUILDING].isLocked) return;
			Unselect();
		}

		public void Unselect()
		{
			if (selectedBuilding == null) return;
			selectedBuilding = null;
			OnSelectBuilding(null, false);
		}

		public void SelectField(global::Grid grid)
		{
			if (facade != null && facade.features[FeatureType.SELECT_FIELD].isLocked) return;
			selectedBuilding = null;
			OnSelectField(grid);
		}

		/// <summary>
		/// Starts dragging a building with the finger that is down, as if the drag had begun on it.
		/// </summary>
		public void StartMove(Building building)
		{
			moveTarget = building;
			if (building == null) return;

			var touches = ReadTouches();
			if (touches.Length > 0)
			{
				m_gesture = Gesture.MOVE_OBJECT;
				m_pressed = building;
				m_lastPosition = touches[0].position;
				OnGrabBuilding(building, touches[0].position);
			}
		}

		/// <summary>A view that goes back to the prefab cache may no longer be referenced.</summary>
		public void Forget(Building building)
		{
			if (building == null) return;
			if (selectedBuilding == building) selectedBuilding = null;
			if (lastSelectedBuilding == building) lastSelectedBuilding = null;
			if (holdingBuilding == building) holdingBuilding = null;
			if (moveTarget == building) moveTarget = null;
			if (m_pressed == building) m_pressed = null;
		}

		private bool IsSelectable(Building building)
		{
			if (facade == null) return true;
			var feature = facade.features[FeatureType.SELECT_BUILDING];
			if (!feature.isLocked) return true;
			var param = facade.features.param;
			return param != 0 && building.buildingModel != null && building.buildingModel.buildingId == param;
		}

		#endregion

		#region touches

		private static President.Touch[] ReadTouches()
		{
			var touches = InputManager.touches;
			return touches ?? new President.Touch[0];
		}

		private void Update()
		{
			var touches = ReadTouches();
			lastTouches = touches;

			if (m_locker.isLocked || facade == null || facade.session == null || !facade.features[FeatureType.GRID_INPUT].isAvailable)
			{
				CancelGesture();
				return;
			}

			if (touches.Length >= 2)
			{
				ProcessPinch(touches[0].position, touches[1].position);
				return;
			}
			if (m_gesture == Gesture.PINCH)
			{
				// The gesture ends with the second finger; the first one starts nothing new.
				if (touches.Length == 0) m_gesture = Gesture.NONE;
				return;
			}

			if (touches.Length == 0)
			{
				if (m_gesture != Gesture.NONE) End(m_lastPosition);
				return;
			}

			var touch = touches[0];
			switch (touch.phase)
			{
			case TouchPhase.Began:
				if (m_gesture != Gesture.NONE) End(m_lastPosition);
				Begin(touch.position);
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				if (m_gesture == Gesture.NONE) Begin(touch.position);
				else Continue(touch.position);
				break;
			case TouchPhase.Ended:
			case TouchPhase.Canceled:
				if (m_gesture != Gesture.NONE)
				{
					Continue(touch.position);
					End(touch.position);
				}
				break;
			}
		}

		private void Begin(Vector2 screen)
		{
			m_beganAt = screen;
			m_lastPosition = screen;
			m_beganTime = Time.time;
			m_pressed = HitBuilding(screen);
			m_gesture = Gesture.PRESS;

			if (m_moveHold && moveRange != null && moveRange.area.Contains(ToCell(screen)))
			{
				m_gesture = Gesture.MOVE_RANGE;
				OnSelectRange(moveRange, screen);
				return;
			}

			if (m_pressed != null && m_hold)
			{
				OnGrabBuilding(m_pressed, screen);
				if (m_moveHold && (m_pressed == moveTarget || m_pressed.isTemporary)
				    && facade.features[FeatureType.DRAG_BUILDING].isAvailable)
				{
					m_gesture = Gesture.MOVE_OBJECT;
					return;
				}
				holdingBuilding = m_pressed;
			}
		}

		private void Continue(Vector2 screen)
		{
			var delta = screen - m_lastPosition;
			m_lastPosition = screen;

			switch (m_gesture)
			{
			case Gesture.PRESS:
				if (Distance(m_beganAt, screen) > DragThresholdInch)
				{
					StopHolding();
					m_gesture = Gesture.SCROLL;
					Scroll(screen - m_beganAt);
					return;
				}
				var elapsed = Time.time - m_beganTime;
				if (m_hold && holdingBuilding != null)
				{
					// A hold completes once: after OnHoldBuilding reached 1 the press does nothing
					// more until the finger is lifted.
					var progress = elapsed / HoldDuration;
					if (progress >= 1f)
					{
						var held = holdingBuilding;
						holdingBuilding = null;
						m_gesture = Gesture.HELD;
						OnHoldBuilding(held, 1f);
					}
					else
					{
						OnHoldBuilding(holdingBuilding, progress);
					}
				}
				else if (m_hold && m_pressed == null && elapsed >= HoldDuration && facade.session.isRivalCity)
				{
					m_gesture = Gesture.HOLD_ATTACKER;
					OnMoveHoldAttacker(ToGrid(screen));
				}
				break;
			case Gesture.SCROLL:
				Scroll(delta);
				break;
			case Gesture.HOLD_ATTACKER:
				if (delta != Vector2.zero) OnMoveHoldAttacker(ToGrid(screen));
				break;
			case Gesture.MOVE_OBJECT:
			case Gesture.MOVE_RANGE:
				// The mode follows lastTouches itself.
				break;
			}
		}

		private void End(Vector2 screen)
		{
			var gesture = m_gesture;
			var pressed = m_pressed;
			m_gesture = Gesture.NONE;
			m_pressed = null;
			StopHolding();

			switch (gesture)
			{
			case Gesture.PRESS:
				Tap(screen, pressed);
				if (m_release) OnRelease();
				break;
			case Gesture.SCROLL:
				if (m_release) OnRelease();
				break;
			case Gesture.MOVE_OBJECT:
			case Gesture.MOVE_RANGE:
				OnRelease();
				break;
			case Gesture.HOLD_ATTACKER:
				OnReleaseAttacker(ToGrid(screen));
				break;
			case Gesture.HELD:
				OnHoldBuilding(null, 0f);
				if (m_release) OnRelease();
				break;
			}
		}

		private void Tap(Vector2 screen, Building building)
		{
			// Characters on the field take the tap before the ground and buildings under them.
			var character = HitCharacter(screen);
			if (character != null)
			{
				OnProcessObject();
				TapCharacter(character);
				return;
			}

			if (building != null && m_tapBuilding && building.isTouchable)
			{
				OnProcessObject();
				SelectBuilding(building, true);
			}
			else if (m_tap)
			{
				var cell = ToCell(screen);
				SelectField(new global::Grid((int)cell.x, (int)cell.y));
			}

			if (m_tap)
			{
				OnTap(screen, building);
			}
		}

		private void ProcessPinch(Vector2 a, Vector2 b)
		{
			var distance = (a - b).magnitude;
			if (m_gesture != Gesture.PINCH)
			{
				if (m_gesture != Gesture.NONE) End(m_lastPosition);
				m_gesture = Gesture.PINCH;
				m_pinchDistance = distance;
				return;
			}
			if (facade.features[FeatureType.MOVE_CAMERA].isAvailable && m_pinchDistance > 0f && distance > 0f)
			{
				gridCamera.Pinch(m_pinchDistance / distance);
			}
			m_pinchDistance = distance;
		}

		private void Scroll(Vector2 screenDelta)
		{
			if (!m_release || !facade.features[FeatureType.MOVE_CAMERA].isAvailable) return;
			gridCamera.Scroll(screenDelta);
			OnProcessScroll(screenDelta, screenDelta.magnitude / Mathf.Max(1f, Screen.dpi));
		}

		private void StopHolding()
		{
			if (holdingBuilding != null)
			{
				var building = holdingBuilding;
				holdingBuilding = null;
				OnHoldBuilding(null, 0f);
				if (building) building.sprite.SetScale(Vector3.one);
			}
		}

		private void CancelGesture()
		{
			if (m_gesture == Gesture.MOVE_OBJECT || m_gesture == Gesture.MOVE_RANGE)
			{
				OnRelease();
			}
			m_gesture = Gesture.NONE;
			m_pressed = null;
			StopHolding();
		}

		#endregion

		#region hit tests

		private static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude / Mathf.Max(1f, Screen.dpi);
		}

		private Vector2 ToGrid(Vector2 screen)
		{
			return GridFacade.WorldToGrid(gridCamera.ScreenToWorld(screen));
		}

		private Vector2 ToCell(Vector2 screen)
		{
			var grid = ToGrid(screen);
			return new Vector2(Mathf.Round(grid.x), Mathf.Round(grid.y));
		}

		/// <summary>
		/// The building whose footprint holds the touched cell. The moved building and other
		/// temporary ones lie above the city, so they are found first.
		/// </summary>
		private Building HitBuilding(Vector2 screen)
		{
			var cell = ToCell(screen);
			if (moveTarget && moveTarget.model != null && moveTarget.model.GetArea().Contains(cell))
			{
				return moveTarget;
			}

			// Ghosts being placed are views of temporary models under the grid, outside the
			// session's buildings.
			var temporary = facade.GetComponentsInChildren<Building>()
				.FirstOrDefault(b => b.enabled && b.gameObject.activeInHierarchy && b.isTemporary && b.model != null && b.model.GetArea().Contains(cell));
			if (temporary != null) return temporary;

			var model = facade.session.buildings.GetAt(cell);
			if (model == null) return null;
			var view = facade.Retrieve(model);
			return view && model.visible ? view : null;
		}

		private MonoBehaviour HitCharacter(Vector2 screen)
		{
			var radius = CharacterTapRadiusInch;
			MonoBehaviour nearest = null;
			var best = float.MaxValue;

			var candidates = new List<MonoBehaviour>();
			var mobs = MobController.Instance;
			if (mobs != null) candidates.AddRange(mobs.mobs.Cast<MonoBehaviour>());
			candidates.AddRange(UnityEngine.Object.FindObjectsOfType<Visitor>().Cast<MonoBehaviour>());
			if (facade.session != null && facade.session.surpriseObject != null) candidates.Add(facade.session.surpriseObject);

			foreach (var c in candidates)
			{
				if (!c || !c.gameObject.activeInHierarchy) continue;
				var handler = c as ITapHandler;
				if (handler == null || !handler.RespondTo()) continue;
				var d = Distance(gridCamera.WorldToScreen(c.transform.position), screen);
				if (d < radius && d < best)
				{
					best = d;
					nearest = c;
				}
			}
			return nearest;
		}

		private void TapCharacter(MonoBehaviour character)
		{
			var mob = character as Mob;
			if (mob != null)
			{
				mob.Tap();
				return;
			}
			var mine = character as SurpriseGoldMine;
			if (mine != null)
			{
				mine.Tap();
				return;
			}
			var visitor = character as Visitor;
			if (visitor != null && visitor.OnTap != null)
			{
				visitor.OnTap();
			}
		}

		#endregion
	}
}
