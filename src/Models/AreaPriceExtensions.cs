using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public static class AreaPriceExtensions
	{
		/// <summary>
		/// The price of growing the range by one row or column: the entry for the size it then has,
		/// else the entry of the largest size below it. Free when the table is empty.
		/// </summary>
		public static PriceModel GetNextPrice(this List<AreaPrice> prices, RectArea range)
		{
			var next = range.width + range.height + 1;
			var price = prices.Where(x => x.size <= next).OrderByDescending(x => x.size).FirstOrDefault()
				?? prices.OrderBy(x => x.size).FirstOrDefault();
			return price != null ? new PriceModel(price.coin, 0, 0) : PriceModel.Empty;
		}
	}
}
