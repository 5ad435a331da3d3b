/*
 * Single-player rules for choosing a direction in which to extend the current user's area. The
 * range comes from the grid facade's current user, and a direction is offered only if growing the
 * area one step that way stays inside its def's maxSize. Extending first asks the player to
 * confirm spending battle points, and cancelling restores normal grid mode.
 */
using UnityEngine;

using President.Grid;
using President.Models;
using President.ViewModels;
using President.App.MainStates;
using Assets.Game.Scripts.System.UI;
using President.Views;
using President.Common;

namespace President.App.MainStates {
	public class SingleChooseExtendDirectionState : ChooseExtendDirectionState {
		public SingleChooseExtendDirectionState() { }

		protected override RectArea GetRangeImpl() {
			return SingletonBehaviour<GridFacade>.Instance.currentUser.area.range;
		}

		protected override bool IsPossibleToExtend(Direction dir) {
			var maxSize = currentUser.area.def.maxSize;
			return maxSize.Contains(currentUser.area.range.GetExpandedArea(dir, 1));
		}

		protected override void Cancel() {
			SingletonBehaviour<GridFacade>.Instance.StartNormal();
			Enter<InGameState>();
		}

		protected override void Extend(Direction dir) {
			// While the confirm dialog is open the menu is hidden and the panel is locked.
			// PanelHided restores both, whichever button closed the dialog.
			panel.InvisibleMenu();
			panel.Lock();
			SingletonBehaviour<PanelManager>.Instance.Show<ConfirmGoldPanel>("ConfirmBPPanel", (p) => {
				p.message = GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_BP);
				p.goldCost = cost;
				p.currentGold = currentUser.battlePoint;

				p.OnOk += () => {
					panel.PlayHideArrow();
					var range = currentUser.area.range.GetExpandedArea(dir, 1);
					facade.Extend(range);
					Enter<InGameState>();
				};

				p.OnCancel += () => {
				};

				p.PanelHided += () => {
					panel.Unlock();
					panel.VisibleMenu();
				};
			});
		}
	}
}
