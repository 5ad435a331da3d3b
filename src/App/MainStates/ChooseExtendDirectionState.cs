/*
 * Base for states where the user picks one of four directions in which to extend an area.
 * Subclasses supply the range, which directions are allowed, and what extending and cancelling do.
 * Entry locks the UI and shows the direction panel, or an alert that cancels when no direction is
 * allowed. Leaving hides the panel and unlocks the UI.
 */
using UnityEngine;
using System;
using President.Grid;
using President.Models;
using President.Models.Apis;
using President.Models.Defs;
using President.Views;

namespace President.App.MainStates
{
    public abstract class ChooseExtendDirectionState : PlayingState
    {
        protected PanelExtendDirectionSelect panel;
        public int cost;
        private bool m_forbidden;
        private President.Models.RectArea m_storedRange;

        protected abstract President.Models.RectArea GetRangeImpl();

        protected abstract void Cancel();

        protected abstract void Extend(President.Models.Direction dir);

        protected abstract bool IsPossibleToExtend(President.Models.Direction dir);

        protected override void EnterImpl()
        {
            // The range is read once at entry, and GetRange returns this stored value for the rest
            // of the state.
            m_storedRange = GetRangeImpl();
            GameUI.Instance.Lock();
            SingletonBehaviour<President.Grid.GridInput>.Instance.SetMode(false, false, true, true);
            if (!IsPossibleToExtend(President.Models.Direction.UL) && !IsPossibleToExtend(President.Models.Direction.UR) && !IsPossibleToExtend(President.Models.Direction.BL) && !IsPossibleToExtend(President.Models.Direction.BR))
            {
                m_forbidden = true;
                panels.Manage(gameUI.ShowAlertDialog(GameString.GetString(Message.Common_msg.PVP_TEAM_EXTEND_ERROR), () =>
                {
                    this.Cancel();
                }));
            }
            else
            {
                panel = GameUI.Instance.ShowExtendDirectionSelect();
                // A direction that cannot be extended gets a null callback, so the panel receives
                // only the allowed actions.
                panel.Setup(GetRange(),
                    !IsPossibleToExtend(President.Models.Direction.UL) ? null : new Action(() => { this.Extend(President.Models.Direction.UL); }),
                    !IsPossibleToExtend(President.Models.Direction.UR) ? null : new Action(() => { this.Extend(President.Models.Direction.UR); }),
                    !IsPossibleToExtend(President.Models.Direction.BL) ? null : new Action(() => { this.Extend(President.Models.Direction.BL); }),
                    !IsPossibleToExtend(President.Models.Direction.BR) ? null : new Action(() => { this.Extend(President.Models.Direction.BR); })
                );
            }
        }

        protected override void LeaveImpl()
        {
            if (panel != null)
            {
                panel.Hide();
                panel = null;
            }
            GameUI.Instance.Unlock();
        }

        protected override void Update()
        {
            base.Update();
            // In the forbidden case no panel exists, so this check is skipped; otherwise a panel
            // reference that has become null is treated as a cancel.
            if (m_forbidden)
            {
                return;
            }
            if (this.panel == null)
            {
                Cancel();
            }
        }

        protected President.Models.RectArea GetRange()
        {
            return m_storedRange;
        }
    }
}
