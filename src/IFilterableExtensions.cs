/*
 * Shortcuts that forward to an IFilterable's filter. Calls that omit key all use the entry
 * "default", so a Set and a Remove with that key pair up.
 */
namespace President
{
	public static class IFilterableExtensions
	{
		public static void SetFilter(this IFilterable filterable, FilterLevel level, string key = "default")
		{
			filterable.filter.Set(level, key);
		}

		public static void RemoveFilter(this IFilterable filterable, FilterLevel level, string key = "default")
		{
			filterable.filter.Remove(level, key);
		}

		public static bool IsPermission(this IFilterable filterable, FilterLevel level)
		{
			return filterable.filter.IsPermission(level);
		}
	}
}
