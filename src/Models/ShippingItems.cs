using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// The shipping orders (by hash) the player has seen, kept with the player's settings.
	/// </summary>
	public class ShippingItems
	{
		[SerializableField("items"), Optional]
		protected List<string> m_items = new List<string>();
	}
}
