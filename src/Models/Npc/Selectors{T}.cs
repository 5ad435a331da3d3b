namespace President.Models.Npc {
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Several selectors applied one after another; a candidate has to pass all of them.
	/// </summary>
	public class Selectors<T> {
		private readonly List<Selector<T>> m_selectors;

		public Selectors(IEnumerable<Selector<T>> selectors)
		{
			m_selectors = selectors.ToList();
		}

		public IEnumerable<T> Select(NpcContext context, IEnumerable<T> candidates)
		{
			var result = candidates;
			foreach (var selector in m_selectors) {
				result = selector.Select(context, result);
			}
			return result;
		}
	}
}
