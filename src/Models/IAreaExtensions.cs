using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	public static class IAreaExtensions
	{
		/// <summary>
		/// The area as rectangles that together cover its cells: a rectangle as itself, any other
		/// area as one rectangle per run of neighbouring cells along x.
		/// </summary>
		public static IEnumerable<RectArea> Split(this IArea area)
		{
			var rect = area as RectArea;
			if (rect != null)
			{
				return new[] { rect };
			}
			var runs = new List<RectArea>();
			foreach (var row in area.GroupBy(c => (int)c.y))
			{
				var xs = row.Select(c => (int)c.x).Distinct().OrderBy(x => x).ToList();
				int start = 0;
				for (int i = 1; i <= xs.Count; i++)
				{
					if (i < xs.Count && xs[i] == xs[i - 1] + 1) continue;
					runs.Add(RectArea.FromMinMax(xs[start], row.Key, xs[i - 1] + 1, row.Key + 1));
					start = i;
				}
			}
			return runs;
		}
	}
}
