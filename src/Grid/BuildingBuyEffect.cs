/*
 * Plays the lead-in for a bought building before it is placed. Initialize builds a temporary
 * building from the store item and positions the model and camera. It then starts two coroutines:
 * one plays the buy animation, the other tweens the grid rotation from 30 to 0. When the rotation
 * ends, Rotate hands the temporary objects, the current grab state and the offset to
 * facade.StartPlot. Until then, the grab, release and field events hooked in SetupInputMode let
 * the user drag the building or pick a cell.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using President.Tweening;
using President.Models;

namespace President.Grid
{
	/// <summary>
	/// ロビーで「建物を購入」した際の、建物設置前のエフェクト
	/// </summary>
	public class BuildingBuyEffect : BuildingManipulator
	{
		private IBuildingStoreItem m_store;
		/// <summary>
		/// Never invoked here; it is only forwarded to StartPlot.
		/// </summary>
		private System.Action<Vector2, bool, bool> m_callback;
		private bool m_grabbing;
		private Vector2 m_lastPos;
		private Vector3 m_grabOffset;
		/// <summary>
		/// Set once Rotate has given the temporary objects to StartPlot, so LeaveImpl keeps them
		/// instead of destroying them.
		/// </summary>
		private bool finishState;

		public BuildingBuyEffect() {}

		public IBuildingStoreItem storeItem { get { return m_store; }}

		protected override void SetupInputMode()
		{
			SingletonBehaviour<LayerManager>.Instance.InitialEffectMode();
			gridInput.SetMode(true, true, true, true, true);
			// LeaveImpl removes this filter using the same level and key.
			SingletonBehaviour<GUIEventQueue>.Instance.SetFilter(BuildingBuyEffect.movingPermissionLevel, "default");
			gridInput.OnGrabBuilding += OnGrab;
			gridInput.OnRelease += OnRelease;
			gridInput.OnSelectField += OnSelectField;
		}

		public void Initialize(IBuildingStoreItem store, System.Action<Vector2, bool, bool> callback)
		{
			Initialize(store.building.defaultParam);

			var colorProviders = m_temporaryBuilding.GetComponentsInChildren(typeof(IColorProvider)).Cast<IColorProvider>();
			foreach (var provider in colorProviders) {
				provider.color.enabled = false;
			}
			
			var user = facade.currentUser;
			user.buildings.UpdateResourcesTemporary(user);
			
			m_store = store;
			m_grabbing = false;

			m_model.pos = ClampPosition(m_model.pos);
			gridCamera.MoveToGrid(m_model.pos);

			// The model moves to GetPlacablePosition, and the camera re-centres on it, only when
			// this feature flag is false.
			if (!(bool)facade.features[FeatureType.AUTO_FOCUS_PLACABLE_POSITION]) {
				m_model.pos = GetPlacablePosition();
				gridCamera.MoveToGrid(m_model.pos);
			}
			
			Singleton<MobController>.Instance.HideAllMob();
			m_callback = callback;
			StartCoroutine(Rotate());
			StartCoroutine(Plot());
		}

		protected override void LeaveImpl()
		{
			SingletonBehaviour<GridRotator>.Instance.active = false;
			
			base.LeaveImpl ();

			gridInput.OnGrabBuilding -= OnGrab;
			gridInput.OnRelease -= OnRelease;
			gridInput.OnSelectField -= OnSelectField;
			
			SingletonBehaviour<GUIEventQueue>.Instance.RemoveFilter(BuildingBuyEffect.movingPermissionLevel, "default");
			
			if (!finishState) {
				Destroy(m_temporaryBuilding.gameObject);
				Destroy(m_temporaryGround.gameObject);
			}
		}

		public override void Update()
		{
			base.Update();

			if (m_grabbing) {
				// With no touch this frame, the building stays where it was.
				if (gridInput.lastTouches == null || gridInput.lastTouches.Length == 0) {
					return;
				}

				var pos = gridInput.lastTouches[0].position;
				var w = (Vector3)gridCamera.ScreenToWorld(pos);
				// Adding the offset from OnGrab keeps the grabbed point under the finger, rather
				// than snapping the building's origin to the touch.
				w += m_grabOffset;
				m_model.floatPos = GridFacade.WorldToGrid(w);

				// The state refresh and move sound fire only when pos differs from the last
				// recorded value, not on every drag frame.
				if (m_lastPos != m_model.pos) {
					m_lastPos = m_model.pos;
					RequestUpdateState();

					Singleton<SoundManager>.Instance.PlaySE("050_e_build_move");
				}
			}
		}

		private IEnumerator Plot()
		{
			UpdateState();

			yield return m_temporaryBuilding.animationPlayer.PlayBuyAnimation();
		}

		private IEnumerator Rotate()
		{
			var rotator = SingletonBehaviour<GridRotator>.Instance;
			rotator.active = true;
			// Yielding 0 waits one frame before the tween starts.
			yield return 0;
			// Over 1.2 seconds rot goes from 30 down to 0; for example, at x = 0.5 it is 15.
			yield return this.Tween01(1.2f, (x) => {
				rotator.rot = Mathf.Lerp(30.0f, 0.0f, x);
			}, Methods.easeInOutQuad).instruction;
			yield return 0;
			finishState = true;
			// Passing m_grabbing and m_grabOffset lets a drag that is already in progress carry on
			// into plotting.
			facade.StartPlot(m_store, m_callback, m_model, m_temporaryBuilding, m_temporaryGround, m_grabbing, m_grabOffset);
		}

		/// <summary>
		/// 建物をつかんだ
		/// </summary>
		private void OnGrab(Building building, Vector2 screenPos)
		{
			// Grabbing any building other than the temporary one clears the flag, so Update stops
			// dragging.
			m_grabbing = building == m_temporaryBuilding;
			RequestUpdateState();

			Vector3 wcClick = gridCamera.ScreenToWorld(screenPos);
			Vector3 wc = GridFacade.GridToWorld(building.pos);
			// World-space vector from the touch point to the building's origin; z is zeroed so
			// dragging stays in the grid plane.
			m_grabOffset = wc - wcClick;
			m_grabOffset.z = 0;
		}

		/// <summary>
		/// 建物を離した
		/// </summary>
		private void OnRelease()
		{
			m_grabbing = false;
		}

		/// <summary>
		/// マスが選択された
		/// </summary>
		private void OnSelectField(global::Grid g)
		{
			if (g == null) { return; }

			Vector3 wc = GridFacade.GridToWorld(new Vector3(g.X, g.Y, 0));
			gridCamera.MoveTo(wc, 0.2f, Methods.linear);
			// The model position comes from the first touch's world point, not from g's
			// coordinates.
			m_model.pos = GridFacade.WorldToGrid(gridCamera.ScreenToWorld(gridInput.lastTouches[0].position));
			RequestUpdateState();
		}
	}
}
