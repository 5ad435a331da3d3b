using System;
using System.Collections.Generic;
using System.Linq;

namespace President
{
	public static class IEnumerableExtensions
	{
		public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
		{
			return source == null || !source.Any();
		}

		public static IEnumerable<T> NotNull<T>(this IEnumerable<T> source) where T : class
		{
			return source.Where(x => x != null);
		}

		/// <summary>
		/// The element with the smallest key; default when there is none.
		/// </summary>
		public static T MinOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
		{
			var comparer = Comparer<TKey>.Default;
			var found = false;
			var best = default(T);
			var bestKey = default(TKey);
			foreach (var item in source)
			{
				var k = key(item);
				if (!found || comparer.Compare(k, bestKey) < 0)
				{
					found = true;
					best = item;
					bestKey = k;
				}
			}
			return best;
		}

		/// <summary>
		/// The greatest element by the comparer; default when there is none.
		/// </summary>
		public static T MaxOrDefault<T>(this IEnumerable<T> source, IComparer<T> comparer)
		{
			var found = false;
			var best = default(T);
			foreach (var item in source)
			{
				if (!found || comparer.Compare(item, best) > 0)
				{
					found = true;
					best = item;
				}
			}
			return best;
		}

		/// <summary>
		/// The element with the greatest key; default when there is none.
		/// </summary>
		public static T MaxOrDefault<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
		{
			var comparer = Comparer<TKey>.Default;
			return source.MaxOrDefault(Comparer<T>.Create((x, y) => comparer.Compare(key(x), key(y))));
		}

		/// <summary>
		/// The index of the first element that matches; -1 if none does.
		/// </summary>
		public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> match)
		{
			var index = 0;
			foreach (var item in source)
			{
				if (match(item)) return index;
				index++;
			}
			return -1;
		}

		/// <summary>
		/// Empties the list and passes each element it held to the action (to release it).
		/// </summary>
		public static void Clear<T>(this List<T> list, Action<T> action)
		{
			var items = list.ToArray();
			list.Clear();
			foreach (var item in items)
			{
				action(item);
			}
		}

		/// <summary>
		/// The elements as text, for logs: "[a, b, c]".
		/// </summary>
		public static string Dumped<T>(this IEnumerable<T> source)
		{
			return "[" + string.Join(", ", source.Select(x => x == null ? "null" : x.ToString()).ToArray()) + "]";
		}
	}
}
