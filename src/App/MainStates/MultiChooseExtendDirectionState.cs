/*
 * Lets the player in a multiplayer area extend land by one step in a chosen direction, paying
 * coins. The range being extended is the user's inviolable area from the session, and a direction
 * is allowed only if the expanded rectangle still fits inside the user's area range. Extend asks
 * for confirmation with the price. On OK it either pays and extends, or shows an insufficient-coin
 * alert. Every path ends in Cancel, which restores normal grid mode and returns to InGameState.
 */
using System;
using Message;
using President.Grid;
using President.Models;
using President.Models.Apis;

namespace President.App.MainStates
{
    public class MultiChooseExtendDirectionState : ChooseExtendDirectionState
    {
        public MultiChooseExtendDirectionState()
            : base()
        {
        }

        protected override RectArea GetRangeImpl()
        {
            return Session.current.GetInviolableArea(GridFacade.Instance.currentUser).rect;
        }

        protected override bool IsPossibleToExtend(Direction dir)
        {
            RectArea range = currentUser.area.range;
            return range.Contains(GetRange().GetExpandedArea(dir));
        }

        protected override void Cancel()
        {
            GridFacade.Instance.StartNormal();
            Enter<InGameState>();
        }

        protected override void Extend(Direction dir)
        {
            // The price is looked up once, when the dialog opens, and that same price is checked
            // and charged on OK. The range is read again through GetRange each time it is used.
            PriceModel price = Session.current.areaSetting.areaPrices.GetNextPrice(GetRange());
            string confirmMessage = GameString.GetString(Common_msg.PVP_TEAM_CONFIRM_EXTEND);

            var panel = gameUI.ShowConfirmPanel(
                string.Format(confirmMessage, price.coin),
                () =>
                {
                    if (IHasMoneyExtension.IsPayable(currentUser, price))
                    {
                        ExtendLandByCoinActionExtensions.ExtendByCoin(Session.current.user, GetRange(), GetRange().GetExpandedArea(dir), price);
                        Cancel();
                    }
                    else
                    {
                        panels.Manage(gameUI.ShowAlertDialog(GameString.GetString(Common_msg.INSUFFICIENT_COIN), () => Cancel()));
                    }
                },
                () => Cancel()
            );
            panels.Manage(panel);
        }
    }
}
