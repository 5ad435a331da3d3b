/*
 * Places buildings taken out of storage onto the grid. Each Initialize overload sets the
 * definition, the completion callback and a starting cell, either a fixed screen point or a touch
 * point that also starts a drag. A drop attempt checks placement, freezes the model and, once the
 * drop animation ends, BuildStart commits the storage change. While chaining is allowed and stock
 * remains, ChooseNext steps to a free neighbouring cell and the mover stays active. Otherwise the
 * facade returns to normal mode, and LeaveImpl fires the completion callback.
 */
using UnityEngine;
using System;using System.Collections.Generic;using System.Linq;using President.App;using President.Models;using President.Models.Defs;
using President.Grid.BuildingHandlers;

namespace President.Grid {
	/// <summary>
	/// 倉庫移動
	/// </summary>
	public class BuildingStorageMover : BuildingMover {
		public event Action OnComplete = () => {};

		/// <summary>
		/// Grid cell of the previous placement, which ChooseNext uses to keep stepping in the same
		/// direction; Vector2.zero means no previous placement.
		/// </summary>
		private Vector2 m_last = Vector2.zero;

		protected override CheckPlacableResult isPlacable {
			get {
				return facade.IsPlacable(m_temporaryBuilding.model, new List<IBuildingModel>{sourceModel});
			}
		}
		
		/// <summary>
		/// Placement from storage is never charged here: this check always succeeds and movingPrice
		/// is PriceModel.Empty.
		/// </summary>
		protected override CheckBuyableResult isBuyable {
			get {
				return CheckBuyableResult.Succeeded;
			}
		}
		
		/// <summary>
		/// Roads always chain. Other buildings chain only when their definition allows it and the
		/// player preference is on.
		/// </summary>
		protected virtual bool canContinuously {
			get {
				if (m_model.isRoad) return true;
				return m_model.def.canPlaceContinuously && SingletonBehaviour<Main>.Instance.playerPrefsModel.enableBuildContinuously;
			}
		}

		public void Initialize(BuildingParameterDef building, Action callback) {
			Initialize(building);

			this.OnComplete = callback;
			// Screen point at half width and 0.6 of height, e.g. (960, 648) on a 1920x1080 screen,
			// converted to a grid cell.
			m_model.pos = GridFacade.WorldToGrid(gridCamera.ScreenToWorld(new Vector2(Screen.width * 0.5f, Screen.height * (1f - 0.4f)))); // 固定
			GameUI.Instance.StorageButton.LeavingBuilding = building;
			GameUI.Instance.StorageButton.Reset();
			m_enableTapMove = true;
			m_temporaryBuilding.sprite.offset = GetOffset(HoverHeight);
			m_model.floatPos = ClampPosition(m_model.floatPos);
			Initialize();
		}

		public void Initialize(BuildingParameterDef building, Vector2 screen, Action callback) {
			Initialize(building);
			this.OnComplete = callback;

			m_model.floatPos = GridFacade.WorldToGrid(gridCamera.ScreenToWorld(screen));
			
			m_model.movingCost = movingPrice;			
			GameUI.Instance.StorageButton.LeavingBuilding = building;
			GameUI.Instance.StorageButton.Reset();
			GameUI.Instance.ProcessClear();

			// This overload hands the building to grid input as a drag and turns tap-to-move off;
			// the other overload turns it on.
			gridInput.StartMove(m_temporaryBuilding);
			m_enableTapMove = false;
			
			m_temporaryBuilding.sprite.offset = GetOffset(HoverHeight);
			
			Initialize();
		}
	
		#region BuildsingMover実装

		protected override IBuildingModel sourceModel {
			get { return m_model; }
		}
		
		protected override PriceModel movingPrice {
			get { return PriceModel.Empty; }
		}
		
		protected override void LeaveImpl() {
			GameUI.Instance.StorageButton.LeavingBuilding = null;
			GameUI.Instance.StorageButton.Reset();
			base.LeaveImpl();
			
			OnComplete();
		}
		
		#endregion
		#region CrowdViewer実装

		protected override void __OnAttept() {
			var placable = isPlacable;
			var buyable = isBuyable;
			if (!placable.succeeded || !buyable.succeeded) {
				// When a check fails, shows the failing check's message: the buyable message if
				// placement passed, otherwise the placement message.
				var reason = placable ? buyable.GetMsg() : placable.GetMsg();
				Singleton<AlertLog>.I.AddMessage(reason);
				Singleton<SoundManager>.Instance.PlaySE("003_tap_error");
				return;
			}

			HideUI();
			ShowAllBuildings();
			
			m_model.Freeze();
			// BuildStart runs only after the drop animation finishes, while the shake timing below
			// starts right away.
			this.InvokeAfterCoroutine(m_temporaryBuilding.animationPlayer.PlayDropImmediateAnimation(), this.BuildStart);
			// Shakes at once when chaining or when no stock is left; otherwise shakes after 0.6 s
			// and closes the move arrows.
			if (canContinuously || facade.storageBuildings.Count(m_model.buildingParam) <= 0) {
				SingletonBehaviour<GridCamera>.Instance.Shake(0.3f);
			} else {
				this.InvokeAfterSeconds(0.6f, () => SingletonBehaviour<GridCamera>.Instance.Shake(0.3f));
				m_temporaryBuilding.GetComponent<MoveArrowViewController>().Close();
			}
		}
		
		#endregion

		public override void Update() {
			base.Update();

			if (facade.storageBuildings.Count(m_model.buildingParam) < 0) {
				facade.StartNormal();
			}
		}
		
		protected virtual void BuildStart() {
			Singleton<SmokeEffectController>.I.Show(m_temporaryBuilding.transform, m_model.GetRotatedShape(), false);
			Singleton<SoundManager>.Instance.PlaySE("052_e_build_down");		
			facade.ModifyStorage(m_model.paramDef, m_model.pos, m_model.rotation);
			
			// The mover stays alive for the next copy only while stock remains. For example, roads
			// with 3 left move to a neighbouring cell, but 0 left ends in normal mode.
			if (canContinuously && facade.storageBuildings.Count(m_model.buildingParam) > 0) {
				ChooseNext();
				ShowUI();
				HideAllBuildings();
				RequestUpdateState();
			} else {
				facade.StartNormal();
			}
		}
		
		/// <summary>
		/// 次の配置位置を選ぶ
		/// </summary>
		protected void ChooseNext() {
			m_model.Unfreeze();
			m_temporaryBuilding.sprite.offset = GetOffset(HoverHeight);
			
			var buildings = facade.currentUser.buildings;
			// Candidate steps in the order (0,1), (-1,0), (0,-1), (1,0). After filtering to
			// buildable empty cells, this order is also the fallback priority.
			var relative = new Vector2[]{ new Vector2(0, 1), new Vector2(-1, 0), new Vector2(0, -1), new Vector2(1, 0) };
			var area = this.currentUser.area.GenerateBuildableArea();
			
			// 範囲外を除外したリストを生成
			relative = relative
				.Where(d => area.Contains(d + m_model.pos))
				.Where(d => buildings.GetAt(d + m_model.pos) == null)
				.ToArray();
				
			// どうも動けないようだ
			if (relative.Length == 0) return;
				
			// m_last changes only when a free neighbour exists, so a blocked call keeps the
			// previous direction.
			var last = m_last;
			m_last = m_model.pos;

			// 直近の方向を優先して進む
			if (last != Vector2.zero) {
				// E.g. last (3,5) and now (4,5) give vec (1,0), so the next cell is (5,5) if it is
				// free.
				var vec = m_model.pos - last;
				if (relative.Contains(vec)) {
					MoveNextDir(m_model.pos + vec);
					return;
				}
			}
			
			// 最寄り建物の方向を優先して進む
			var nearBuilding = relative
				.Select(d => buildings.GetAt(-d + m_model.pos))
				.Where(b => b != null)
				.FirstOrDefault(b => !m_model.isRoad ? b.IsPeopleSupplier() : b.isRoad);
	
			if (nearBuilding != null) {
				// その建物とさっき建てた建物の移動ベクトル
				var vec = m_model.pos - nearBuilding.pos;
				// vec is a single step only when the found building's pos is the adjacent cell;
				// otherwise Contains fails and the fallback runs.
				if (relative.Contains(vec)) {
					MoveNextDir(m_model.pos + vec);
					return;
				}
			}

			// どっか行く
			MoveNextDir(m_model.pos + relative.First());
		}
		
		private void MoveNextDir(Vector2 pos) {
			var storagePos = GridFacade.GridToWorld(m_temporaryBuilding.model.pos);
			var storageToCamera = SingletonBehaviour<GridCamera>.Instance.transform.position - storagePos;

			// Computed before m_model.pos is overwritten. The camera target works out to its
			// current position plus this world offset, tweened over 0.4 s.
			var relativeNextFromStorage = GridFacade.GridToWorld(pos) - GridFacade.GridToWorld(m_model.pos);

			m_model.pos = pos;
			SingletonBehaviour<GridCamera>.Instance.MoveTo(storagePos + storageToCamera + relativeNextFromStorage, 0.4f, Tweening.Methods.linear);
		}
		
		private void MoveCamera(Vector3 offset) {
			var storagePos = GridFacade.GridToWorld(m_temporaryBuilding.model.pos);
			SingletonBehaviour<GridCamera>.Instance.MoveTo(storagePos + offset, 0.4f, Tweening.Methods.linear);
		}
	}
}
