/*
 * Keeps four lists of timed segments, one per start-up phase, and when printed, sums each list
 * into a single line of seconds.
 */
using System.Collections.Generic;
using System.Linq;

namespace President
{
	/// <summary>
	/// Collects the measured stretches of a start-up, by kind; BootState starts a new marker.
	/// </summary>
	public class ProfilingMarker
	{
		/// <summary>
		/// The lists are only ever appended to, so every segment added during the start-up counts
		/// toward its phase's total.
		/// </summary>
		private readonly List<ProfilingSegment> m_defPrepares = new List<ProfilingSegment>();
		private readonly List<ProfilingSegment> m_defLoads = new List<ProfilingSegment>();
		private readonly List<ProfilingSegment> m_indexBundles = new List<ProfilingSegment>();
		private readonly List<ProfilingSegment> m_indexLoads = new List<ProfilingSegment>();

		public void AddDefPrepare(ProfilingSegment seg) { m_defPrepares.Add(seg); }
		public void AddDefLoad(ProfilingSegment seg) { m_defLoads.Add(seg); }
		public void AddIndexBundle(ProfilingSegment seg) { m_indexBundles.Add(seg); }
		public void AddIndexLoad(ProfilingSegment seg) { m_indexLoads.Add(seg); }

		public override string ToString()
		{
			// Each total is printed with three decimals. For example, def load segments of 0.25 s
			// and 0.5 s print as 0.750s, and a phase with no segments prints 0.000s.
			return string.Format("def prepare {0:F3}s, def load {1:F3}s, index bundle {2:F3}s, index load {3:F3}s",
				m_defPrepares.Sum(x => x.duration), m_defLoads.Sum(x => x.duration),
				m_indexBundles.Sum(x => x.duration), m_indexLoads.Sum(x => x.duration));
		}
	}
}
