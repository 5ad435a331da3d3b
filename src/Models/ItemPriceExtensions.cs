using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public static class ItemPriceExtensions
	{
		/// <summary>
		/// The gold the items cost: each item's gold times its count, summed, and the total cut
		/// toward zero as an item's own price is.
		/// </summary>
		public static PriceModel GetGoldPrice(this List<ItemModel> items)
		{
			var gold = items.Where(x => x.item != null).Sum(x => (double)x.item.gold * x.count);
			return new PriceModel(0, (int)gold, 0);
		}
	}
}
