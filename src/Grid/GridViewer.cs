/*
 * Default browsing mode of the grid. Selecting a building opens its info or bad-status panel,
 * holding an owned building starts a move, and in a rival city taps and releases create attackers.
 * Initialize subscribes six grid input handlers, and LeaveImpl removes the same six and clears
 * both holders. m_selectedBuilding is the current selection and carries a subscription to its
 * model's events. m_holdingBuilding is the building whose sprite scales during a hold.
 */
using UnityEngine;
using System;using System.Linq;using System.Collections.Generic;
using President.Models;

namespace President.Grid {
	public class GridViewer : GridManipulator {

		private static readonly Color SelectedColor = new Color(1, 1, 0.5f);
		/// <summary>
		/// Last building that became selected. It is kept after deselection so its panels can still
		/// be hidden later.
		/// </summary>
		private Building m_beforeClickedBuilding = null;

		private readonly BuildingHolder m_selectedBuilding = new BuildingHolder(SelectedColor);
		private readonly BuildingHolder m_holdingBuilding = new BuildingHolder(SelectedColor);

		/// <summary>
		/// 初期
		/// </summary>
		public void Initialize() {
			gridInput.OnTap += OnTap;
			gridInput.OnSelectField += OnSelectField;
			gridInput.OnSelectBuilding += OnSelectBuilding;
			gridInput.OnHoldBuilding += OnHoldBuilding;
			
			gridInput.OnMoveHoldAttacker += OnMoveHoldAttacker;
			gridInput.OnReleaseAttacker += OnReleaseAttacker;
		}

		/// <summary>
		/// すべてを消す
		/// </summary>
		private void DismissAll() {
			GameUI.Instance.HideInformationButtons();
			GameUI.Instance.ShowThankYou(null);
		}

		private void ResetAll() {
			// 建物オブジェクトの参照先が残って、Destoryしないにしていると落ちてしまう
			// ので、参照先がnullでないものに対してHide処理を描ける
			if(m_beforeClickedBuilding != null && m_beforeClickedBuilding.GetComponent<BuildingInfoController>()){
				m_beforeClickedBuilding.GetComponent<BadStatusInfoController>().CloseBadStatus();
				m_beforeClickedBuilding.GetComponent<BuildingInfoController>().SelectBuilding(false);
			}
			m_selectedBuilding.Set(null);
		}

		protected virtual void OnSelectBuilding(Building building, bool enableAnimation) {
			DismissAll();
			SelectBuilding(building, enableAnimation);
		}

		protected virtual void OnHoldBuilding(Building obj, float value) {
			// When a hold moves to a different building, the previous building's scale is restored
			// first.
			if (obj != m_holdingBuilding.building && m_holdingBuilding.building != null) {
				m_holdingBuilding.building.sprite.SetScale(Vector3.one);
				m_holdingBuilding.Set(null);
			}
			
			if (obj == null) return;
			
			// プレースホルダ的なべつもん
			if (obj.buildingModel == null) return;
			// Buildings without a model, or with a happening effect, ignore holds.
			if (obj.buildingModel.hasHappeningEffect) return;
			if (m_selectedBuilding.building != obj) {
				m_selectedBuilding.Set(null);
			}
			
			m_holdingBuilding.Set(obj);
			
			// value is hold progress: below 1 the sprite scales along holdScaleAnimation, and at 1
			// or more a move may start.
			if (value >= 1) {
				// pretendMoveable only shows the not-movable hint and is checked before
				// isMoveable.
				if (obj.pretendMoveable) {
					GameUI.Instance.IndicateNotMoveable();
					return;
				}
				
				if(!obj.isMoveable) return;
			
				obj.sprite.SetScale(Vector3.one);			
				ResetAll();
				
				// 自分の建物なら移動を開始する(滞在中のモブがいれば吹き出し)
				if (currentUser.IsOwnerOf(obj.buildingModel)) {
					var mob = Singleton<MobController>.Instance.GetStatyingMob(obj.buildingModel).FirstOrDefault();
					if (mob != null) {
						mob.message.OnBalloon();
					} else {
						facade.StartSimpleMove(obj);
					}
				}
			} else {
				var scale = facade.holdScaleAnimation.Evaluate(value);
				obj.sprite.SetScale(new Vector3(scale, scale, 1));
			}
		}
		
		private void SelectBuilding(Building building, bool enableAnimation) {
			Debug.Log("select building: " + building);
			
			// 聖域だったら飛ぶ
			if (facade.session.isRivalCity) {
				return;
			}
		
			if (building != null) {
				if (enableAnimation) { 
					// 滞在中のモブがいれば吹き出しを出す
					var mob = Singleton<MobController>.Instance.GetStatyingMob(building.buildingModel).FirstOrDefault();					
					// With animation on, a staying mob that responds to taps takes the tap, and
					// the selection stays as it was.
					if (mob != null && ((ITapHandler)mob).RespondTo()) {
						mob.message.OnBalloon();
						return;
					}
				}
			}
			
			// Detaches the event handler from the old selection before any branch runs, so
			// selecting again never stacks handlers.
			if (m_selectedBuilding.building != null) {
				// 過去回収
				m_selectedBuilding.building.model.OnEvent -= HandleBuildingEvent;
			}
			
			// 同じか選択なしだったらすべて消す
			if (m_selectedBuilding.building == building || building == null) {
				// Tapping the selected building again, or tapping nothing, clears the selection
				// and hides the panels of both this building and the previous one.
				m_selectedBuilding.Set(null);
				if (building != null) HideInformationViews(building);
				if (m_beforeClickedBuilding != null) HideInformationViews(m_beforeClickedBuilding);
				GameUI.Instance.HideInformationButtons();
				return;
			}

			// 違う建物をクリックしたら、前の建物の情報を閉じる
			if(m_beforeClickedBuilding != null && m_beforeClickedBuilding != building){
				m_selectedBuilding.Set(null);
				HideInformationViews(m_beforeClickedBuilding);
			}

			// 選択建物を設定
			m_selectedBuilding.Set(building);
			
			// 選択建物からのイベントを捕捉する
			building.model.OnEvent += HandleBuildingEvent;
			
			// もどす用。記憶をば
			m_beforeClickedBuilding = building;
			
			if (!building.facade.session.isFriendView ) {
				// こっから自分の街だった場合
				var model = building.model as BuildingModel;
				// Models that are not BuildingModel only get a tap and are never kept selected.
				if (model == null) {
					SelectTemporaryBuilding(building);
					return;
				}
				// In multiplayer, another player's building only gets its info panel.
				if (!model.user.IsSameUser(facade.currentUser) && Session.current.isMulti) {
					if (building.GetComponent<BuildingInfoController>()) 	building.GetComponent<BuildingInfoController>().SelectBuilding(true);
				} else if (model.hasHappeningEffect) {
					// トラブル中とか、壊れ中とか
					if(building.GetComponent<BadStatusInfoController>()) building.GetComponent<BadStatusInfoController>().ShowBadStatus();
				} else {
					// Bad-status checks run in priority order. First comes a resource shortage,
					// skipped during multiplayer preparation or layouting. Next is a supplier with
					// neither a neighbouring road nor a bridge connection, then a repairable
					// building. Anything else opens the info panel.
					if (
					    (model.completed && !model.hasEnoughResource) 
					    && (!facade.session.isMulti || !facade.session.isPreparing)
					    && !facade.session.isLayouting) {
						// 資源不足の場合
						if(building.GetComponent<BadStatusInfoController>()) building.GetComponent<BadStatusInfoController>().ShowBadStatus();
					} else if (model.completed 
					           && (model.IsElectricitySupplier() || model.IsWaterSupplier()) 
					           && !model.neighboringRoads.Any()
					           && !model.isConnectedToRoadViaBridge
					){
						// 道路につながっていない供給施設
						if(building.GetComponent<BadStatusInfoController>()) building.GetComponent<BadStatusInfoController>().ShowBadStatus();
					} else if(
						model.IsRepairable()
					) {
						if(building.GetComponent<BadStatusInfoController>()) building.GetComponent<BadStatusInfoController>().ShowBadStatus();
					} else {
						if(building.GetComponent<BuildingInfoController>()) building.GetComponent<BuildingInfoController>().SelectBuilding(true);
					}

					if (model.completed) {
						// バイアウト狙われてたら閉じない、複数の時は閉じない
						if (!Session.current.buyouts.IsTargeting(model) || !Session.current.isMulti) {
							GameUI.Instance.ProduceButton.SetActive(model.isProducer);
						} 
					}
				}
				
				// ポップアップ表示時はAnimationさせない
				if (enableAnimation) {
					building.Tap();
				}
			} else {
				// フレンドの街
				var model = building.model as BuildingModel;
				if (model == null) {
					SelectTemporaryBuilding(building);
					return;
				}
				// In a friend's city, buildings with a happening effect get no panel and no tap.
				if (!model.hasHappeningEffect) {
					if(building.GetComponent<BuildingInfoController>()) building.GetComponent<BuildingInfoController>().SelectBuilding(true);
					building.Tap();
				}
			}
			
			if (!(building.model is TemporaryBuildingModel)) {
				GameUI.Instance.ShowInformationButtons();
			}
		}
		
		private void SelectTemporaryBuilding(Building building) {
			building.Tap();
			m_selectedBuilding.Set(null);
		}

		/// <summary>
		/// ステータス画面と情報画面を非表示にする
		/// </summary>
		/// <param name="building">Building.</param>
		private void HideInformationViews(Building building){			
			var bad = building.GetComponent<BadStatusInfoController>();
			var normal = building.GetComponent<BuildingInfoController>();
			if(bad)	bad.CloseBadStatus();
			if(normal) normal.SelectBuilding(false);
		}

		/// <summary>
		/// Drops the selection when the selected building is deleted, or when it takes part in a
		/// promotion as the base or as a material. OnSelectBuilding(null, true) then reaches the
		/// clear-all branch of SelectBuilding.
		/// </summary>
		private void HandleBuildingEvent(BuildingModel.Event evt) {
			// 選択中の建物から
			if (m_selectedBuilding.building != null) {
				if (evt.type == BuildingModel.EventType.DELETE && evt.source == m_selectedBuilding.building.model) {
					// 建物を削除されるイベント
					OnSelectBuilding(null, true);
				} else if (evt.type == BuildingModel.EventType.PROMOTION_START) {
					// バリューアップ
					var param = evt.param as BuildingModel.PromoteEventArgs;
					if (param != null) {
						if (param.baseModel == m_selectedBuilding.building.buildingModel 
							|| param.materials.Exists(x => x == m_selectedBuilding.building.buildingModel)) {
							OnSelectBuilding(null, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// A field tap closes the info buttons and the last building's panels.
		/// </summary>
		private void OnSelectField(global::Grid grid) {
			DismissAll();
			ResetAll();
		}

		private void OnTap(Vector2 pos, Building building) {
			// 聖域襲撃
			if (Session.current.isRivalCity) {
				// The tap position is in screen space and is converted to a grid cell before an
				// attacker is created for the session user.
				var worldPos = SingletonBehaviour<GridCamera>.Instance.ScreenToWorld(pos);
				var gridPos = GridFacade.WorldToGrid(worldPos);
				Singleton<AttackerController>.I.Create(Session.current.user, gridPos);
			}
		}
		
		/// <summary>
		/// 襲撃者を移動
		/// </summary>
		/// <param name="pos">Position.</param>
		private void OnMoveHoldAttacker(Vector2 pos) {
			// 聖域襲撃
			if (Session.current.isRivalCity) {
				Singleton<AttackerController>.I.MoveHoldingAttacker(pos);
			}
		}
		
		/// <summary>
		/// 襲撃者を襲撃させる
		/// </summary>
		/// <param name="pos">Position.</param>
		private void OnReleaseAttacker(Vector2 pos) {
			// 聖域襲撃
			if (Session.current.isRivalCity) {
				Singleton<AttackerController>.I.Create(Session.current.user, pos);
			}
		}

		#region GridManipulator実装

		/// <summary>
		/// The handlers removed here match those added in Initialize. The model event handler is
		/// detached before the holders are cleared.
		/// </summary>
		protected override void LeaveImpl() {
			DismissAll();
			ResetAll();
			
			gridInput.OnTap -= OnTap;
			
			gridInput.OnSelectField -= OnSelectField;
			gridInput.OnSelectBuilding -= OnSelectBuilding;
			gridInput.OnHoldBuilding -= OnHoldBuilding;
			
			gridInput.OnMoveHoldAttacker -= OnMoveHoldAttacker;
			gridInput.OnReleaseAttacker -= OnReleaseAttacker;
			
			if (m_selectedBuilding.building != null) {
				// 過去回収
				m_selectedBuilding.building.model.OnEvent -= HandleBuildingEvent;
			}
			
			m_selectedBuilding.Set(null);
			m_holdingBuilding.Set(null);
			
			base.LeaveImpl();
		}

		protected override void SetupInputMode() {
			SingletonBehaviour<LayerManager>.Instance.NormalMode();
			gridInput.SetMode(tap:true, release:true, tapBuilding:true, hold:true);
		}
		
		#endregion
	}
}
