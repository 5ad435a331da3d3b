using System;
using System.Collections.Generic;
using President.Models;

namespace President.App.MainStates
{
	public partial class Base
	{
		/// <summary>
		/// Offers to buy the missing items with gold. onBuy gets the gold price once the player
		/// agrees and can pay it.
		/// </summary>
		public void ShowBuyItemPanel(List<ItemModel> items, Action<PriceModel> onBuy)
		{
			var panel = gameUI.ShowUsedGoldForItemConfirm(new UseGoldForItemViewModel(items));
			panel.OnOk += () => {
				// Checked on OK, since the gold may have changed while the dialog was open.
				var goldPrice = items.GetGoldPrice();
				var payable = currentUser.IsPayable(goldPrice);
				if (payable) {
					onBuy(goldPrice);
				} else {
					gameUI.ShowInsufficient(payable);
				}
			};
			panels.Manage(panel);
		}
	}
}
