using System.Collections.Generic;
using System.Linq;

namespace President
{
	/// <summary>
	/// The filters set on an IFilterable, each identified by its level and a key. Setting the same
	/// pair twice keeps one entry, and removing a pair that is not set does nothing.
	/// </summary>
	public class Filter
	{
		private readonly HashSet<KeyValuePair<FilterLevel, string>> m_entries = new HashSet<KeyValuePair<FilterLevel, string>>();

		public void Set(FilterLevel level, string key)
		{
			m_entries.Add(new KeyValuePair<FilterLevel, string>(level, key));
		}

		public void Remove(FilterLevel level, string key)
		{
			m_entries.Remove(new KeyValuePair<FilterLevel, string>(level, key));
		}

		public bool isFiltering { get { return m_entries.Count > 0; } }

		/// <summary>
		/// An event passes when its level is above the level of every filter that is set.
		/// </summary>
		public bool IsPermission(FilterLevel level)
		{
			return m_entries.All(x => level > x.Key);
		}
	}
}
