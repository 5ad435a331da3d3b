using System.Collections.Generic;

namespace President.Models.Npc
{
	/// <summary>
	/// 候補（マス目や建物）を絞り込む条件。
	/// </summary>
	public abstract class Selector<T>
	{
		/// <summary>
		/// The candidates that pass this selector, in their order.
		/// </summary>
		public abstract IEnumerable<T> Select(NpcContext context, IEnumerable<T> candidates);
	}
}
