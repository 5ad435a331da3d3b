/*
 * Lets the player move a FieldRange frame across the grid and colours it by a placement test the
 * caller supplies. Initalize stores the range and the predicate. SetupInputMode subscribes to grid
 * input, and LeaveImpl unsubscribes the same four handlers and destroys the frame. Tapping a field
 * or a building jumps the frame and the camera to that cell. A grab on the frame makes LateUpdate
 * follow the first touch cell by cell.
 */
using UnityEngine;
using System;
using President.Models;

namespace President.Grid {
	/// <summary>
	/// 範囲枠をグリッド上で移動可能とする
	/// </summary>
	public class GridRangeSelector : GridManipulator {

		private FieldRange m_range;
		private bool m_grab;
		private Vector3 m_grabOffset;
		/// <summary>
		/// Called with the range's area after every move: true selects okColor, false selects
		/// ngColor.
		/// </summary>
		private Func<RectArea, bool> m_isPlacable;
		
		public FieldRange range {
			get { return m_range; }
		}
		
		public Color okColor { get; set; }
		public Color ngColor { get; set; }
		
		#region GridManipulator実装

		protected override void SetupInputMode() {			
			SingletonBehaviour<GridInput>.Instance.SetMode(tap:false, release:true, tapBuilding:true, hold:true, moveHold: true);
			
			IFilterableExtensions.SetFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
			
			SingletonBehaviour<GridInput>.Instance.OnSelectField += OnSelectField;
			SingletonBehaviour<GridInput>.Instance.OnRelease += OnRelease;
			SingletonBehaviour<GridInput>.Instance.OnSelectBuilding += OnSelectBuilding;
			SingletonBehaviour<GridInput>.Instance.OnSelectRange += OnSelect;
		}
		
		protected override void LeaveImpl() {
			IFilterableExtensions.RemoveFilter(SingletonBehaviour<GUIEventQueue>.Instance, movingPermissionLevel, "default");
		
			UnityEngine.Object.Destroy(m_range.gameObject);
			
			SingletonBehaviour<GridInput>.Instance.OnSelectField -= OnSelectField;
			SingletonBehaviour<GridInput>.Instance.OnRelease -= OnRelease;
			SingletonBehaviour<GridInput>.Instance.OnSelectBuilding -= OnSelectBuilding;
			SingletonBehaviour<GridInput>.Instance.OnSelectRange -= OnSelect;
		}
		
		#endregion

		public void Initalize(FieldRange range, Func<RectArea, bool> isPlacable) {
			m_range = range;
			m_isPlacable = isPlacable;
			
			// マテリアル変更
			m_range.Range.renderer.sharedMaterial = new UnityEngine.Material(UnityEngine.Shader.Find("President/MaterialColoredSprite"));
			okColor = facade.buildingParameters.color.PlacableColor;
			ngColor = facade.buildingParameters.color.NotPlacableColor;
			
			// Gives the frame its colour before any move happens.
			UpdateState();
		}
		
		private void LateUpdate() {
			// Frames bound to a model are not dragged. Dragging also needs an active grab and at
			// least one live touch.
			if (m_range.model != null) return;
			if (!m_grab) return;
			
			// 自前でやる
			if (gridInput.lastTouches == null || gridInput.lastTouches.Length == 0) return;
			
			var screen = gridInput.lastTouches[0].position;
			var world = (Vector3)gridCamera.ScreenToWorld(screen);
			world += m_grabOffset;
			// The grab offset keeps the frame from jumping under the finger. Rounding snaps to
			// whole cells, e.g. (4.6, 2.3) becomes (5, 2), and the sound plays only when the cell
			// changes.
			var _pos = GridFacade.WorldToGrid(world);
			var pos =  new Vector2(Mathf.Round(_pos.x), Mathf.Round(_pos.y));
			if (pos != m_range.pos) {
				m_range.SetPosition(pos);
				UpdateState();
				
				Singleton<SoundManager>.Instance.PlaySE("050_e_build_move");
			}
		}
		
		#region Inputイベント

		public void OnSelectField(global::Grid g) {
			if (g == null) return;  
			var pos = GridFacade.GridToWorld(new Vector3(g.X, g.Y, 0));
			
			// 移動
			SingletonBehaviour<GridCamera>.Instance.MoveTo(pos, 0.2f, Tweening.Methods.linear);
			m_range.SetPosition(GridFacade.WorldToGrid(pos));
			UpdateState();
		}
		
		public void OnSelect(FieldRange range, Vector2 screenPos) {
			if (!m_grab) {
				// 誤差を覚える
				Vector3 touchPos = gridCamera.ScreenToWorld(screenPos);
				var pos = GridFacade.GridToWorld(m_range.pos);
				// The offset is taken only at grab start and flattened to z 0; e.g. a frame at
				// (10,4) and a touch at (9.5,3.8) give (0.5,0.2).
				m_grabOffset = pos - touchPos;
				
				m_grabOffset.z = 0;
			}
			
			m_grab = true;
		}
		
		public void OnSelectBuilding(Building obj, bool enableAnimation) {
			Vector2 touchPos = gridCamera.ScreenToWorld(gridInput.lastTouches[0].position);
			var pos = GridFacade.WorldToGrid(touchPos);
			pos.x = Mathf.Round(pos.x);
			pos.y = Mathf.Round(pos.y);
			// A tap on a building moves the frame to the touched cell, just as a field tap would.
			OnSelectField(new global::Grid((int)pos.x, (int)pos.y));
		}
		
		public void OnRelease() {
			if (!m_grab) return;
			m_grab = false;
		}

		#endregion

		public void UpdateState() {
			if (m_isPlacable(m_range.area)) {
				m_range.color = okColor;
			} else {
				m_range.color = ngColor;
			}
		}
	}
}
