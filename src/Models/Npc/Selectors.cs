/*
 * Builds a Selectors<T> from Selector<T> items, with T inferred from the argument.
 */
namespace President.Models.Npc {
	using System.Collections.Generic;
	using System.Collections;

	public class Selectors {
		public static Selectors<T> Create<T>(IEnumerable<Selector<T>> ts)
		{
			return new Selectors<T>(ts);
		}
	}
}
