/*
 * Converts sequences between definitions and their references, and between hashed models and
 * CollectionManager references, in both directions. Each method is a lazy iterator. Nothing is
 * converted until the result is enumerated, and each Ref is resolved at that moment.
 */
namespace President.Models {
	using System.Collections.Generic;
	using System.Linq.Expressions;
	using System.Collections;
	using President.Models.Defs;

	public static class ModelExtensions {
		public static IEnumerable<Def<T>.Ref> Reference<T>(this IEnumerable<Def<T>> collection)
			where T : Def
		{
			foreach (var x in collection) {
				yield return x.Reference;
			}
		}
		
		public static IEnumerable<T> Values<T>(this IEnumerable<Def<T>.Ref> collection) where T : Def
		{
			foreach (var x in collection) {
				yield return x.Value;
			}
		}
		
		public static IEnumerable<CollectionManager<T>.Ref> Reference<T>(this IEnumerable<T> collection) where T : IHasHash
		{
			foreach (var x in collection) {
				yield return new CollectionManager<T>.Ref(x);
			}
		}
		
		public static IEnumerable<T> Values<T>(this IEnumerable<CollectionManager<T>.Ref> collection, CollectionManager<T> manager) where T : IHasHash
		{
			foreach (var x in collection) {
				yield return x.GetValue(manager);
			}
		}
	}
}
