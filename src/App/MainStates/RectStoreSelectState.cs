/*
 * Lets the player place a rectangular range on the grid and send every storable building under it
 * to storage in one call. Entering builds the range at the rounded camera centre, puts the UI,
 * mobs and layers into editing mode, opens the panel and binds the construct buttons to handlers
 * by method name. Leaving undoes each of these and clears the grid's move range. Accept collects
 * the buildings, and cancel or the panel's close request returns to InGameState.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using President.Models;
using President.Networking;
using President.Grid;
using President.Views;

namespace President.App.MainStates
{
	public class RectStoreSelectState : PlayingState {
		FieldRange m_range;
		BasicPanel m_panel;

		public RectStoreSelectState() : base() {
			
		}

		
		protected override void EnterImpl() {

			var center = President.Grid.GridCamera.Instance.centerPos;
			// Rounding snaps the camera centre to whole cells, for example (3.6, -1.2) becomes (4,
			// -1).
			center.x = Mathf.Round(center.x);
			center.y = Mathf.Round(center.y);
			var a = new Vector2(2, 2);

			var selecter = facade.CreateFieldRange(center, a, IsPlacable);
			selecter.okColor = new Color(1, 1, 1, .5f);
			selecter.UpdateState();
			m_range = selecter.range;

			// GridInput is given the same range object that m_range holds; LeaveImpl sets it back
			// to null.
			GridInput.Instance.moveRange = selecter.range;

			gameUI.Edit();
			gameUI.ConstructButton.Show(false, false, false, false);
			MobController.Instance.HideAllMob();

			LayerManager.Instance.PlottingMode();

			m_panel = Views.PanelManager.Instance.Show<BasicPanel>("RectStoreSelectPanel");
			m_panel.OnRequestClose += __OnCancel;
			InjectHandler(gameUI.ConstructButton.Attept, "__OnAttept");
			InjectHandler(gameUI.ConstructButton.Cancel, "__OnCancel");
		}

		
		protected override void LeaveImpl() {
			facade.StartNormal();
			
			gameUI.View();
			gameUI.ConstructButton.Hide();
			MobController.Instance.ShowAllMob();
			
			LayerManager.Instance.NormalMode();

			if(m_panel != null) {
				m_panel.Hide();
				m_panel = null;
			}

			GridInput.Instance.moveRange = null;
		}


		/// <summary>
		/// The button calls back through a receiver object and a method name string, so the strings
		/// passed here must match the handler method names exactly.
		/// </summary>
		protected void InjectHandler(Button button, string handler) {
			button.Receiver = gameObject;
			button.Method = handler;
		}


		bool IsPlacable(RectArea area) {
			/*
			 * 保管エリアを作成する際、保管庫を含めていけないというルールはなくなったので常にtrue
			 * なので、この関数自体いらない気がするけど、念のため残しておく
			 */
			return true;
		}


		protected void __OnAttept() {
			var user = facade.loginUser;

			// The HashSet keeps one entry per building, so a building found at several cells of
			// the area is added only once.
			var units = new HashSet<BuildingModel>();
			var installedUnits = m_range.area
				.Select(pos => user.buildings.collisionMap.Get(pos))
				.Where(b => b != null && b.IsStorable(user));
			// Buildings whose hunting is set are left out; if none remain, nothing is sent and the
			// buttons stay enabled.
			foreach(var unit in installedUnits.Where(b => b.hunting == null)) {
				units.Add(unit);
			}
			if (!units.Any()) {
				return;
			}

			// Both buttons stay disabled until the Storage callback runs, which blocks a second
			// accept or a cancel while storage is pending.
			gameUI.ConstructButton.Attept.SetEnable(false);
			gameUI.ConstructButton.Cancel.SetEnable(false);
			gameUI.Storage(units.Where(b => b.IsStorable(user)).Select(b => facade.Retrieve(b)), m_range.area, () => {
				gameUI.ConstructButton.Attept.SetEnable(true);
				gameUI.ConstructButton.Cancel.SetEnable(true);
			});
		}


		protected void __OnCancel() {
			Enter<InGameState>();
		}
	}
}
