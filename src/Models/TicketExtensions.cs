using System;
using System.Collections.Generic;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Time that speed-up tickets take off a wait.
	/// </summary>
	internal static class TicketExtensions
	{
		/// <summary>
		/// Each ticket's time times its count, summed: two 5-minute tickets and one 1-hour ticket
		/// give 1 hour 10 minutes. Items that are not tickets add nothing.
		/// </summary>
		public static TimeSpan GetTicketTime(this List<ItemModel> tickets)
		{
			var total = TimeSpan.Zero;
			foreach (var ticket in tickets)
			{
				var def = ticket.item as TicketItemDef;
				if (def != null)
				{
					total += TimeSpan.FromTicks(def.value.Ticks * (int)ticket.count);
				}
			}
			return total;
		}
	}
}
