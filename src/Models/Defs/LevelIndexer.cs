/*
 * Groups ILevelable entries by tag, each group held as a list sorted ascending by GetTargetValue,
 * and answers threshold lookups on those lists. Entries arrive through the Indexer<T> OnAddElement
 * hook. Each lookup builds an Entry probe holding the queried experience, so that BinarySearch
 * with ExperienceComparer can locate a position.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
	internal class ExperienceComparer : IComparer<ILevelable> {
		public ExperienceComparer() {}
		public int Compare(ILevelable x, ILevelable y)
		{
			return x.GetTargetValue().CompareTo(y.GetTargetValue());
		}
	}

	internal class Entry : ILevelable
	{
		public int experience { get; set; }
		public object tag { get; set; }
		int ILevelable.GetTargetValue()
		{
			return experience;
		}
		public int GetValue()
		{
			return 0;
		}
	}

	public class LevelIndexer : Indexer<ILevelable>
	{
		private static Logger logger = new Logger("ingame.models.levelindexer");

		private Dictionary<object, List<ILevelable>> m_values = new Dictionary<object, List<ILevelable>>();

		private ExperienceComparer m_comparer = new ExperienceComparer();

		public LevelIndexer() {}

		public override void OnAddElement(ILevelable o)
		{
			if(!m_values.ContainsKey(o.tag)) {
				m_values[o.tag] = new List<ILevelable>();
			}
			// A hit is made negative so that ~index inserts before the equal entry. With targets
			// 10, 20, 30, adding 20 inserts at 1 and adding 25 inserts at 2, which keeps the list
			// sorted.
			var index = m_values[o.tag].BinarySearch(o, m_comparer);
			if(index >= 0) index = ~ index;
			m_values[o.tag].Insert(~index, o);
		}
		public override void OnRemoveElement(ILevelable o)
		{
			m_values[o.tag].Remove(o);
		}
		/// <summary>
		/// Returns the entry at or below experience, or the first entry when experience is below
		/// all of them. With 10, 20, 30, a query of 25 gives 20, 5 gives 10, and 35 gives 30. An
		/// unknown tag gives null.
		/// </summary>
		public T Get<T>(int experience, object tag) where T : class, ILevelable
		{
			if(!m_values.ContainsKey(tag)) {
				return null;
			}
			var list = m_values[tag];
			int index;
			var e = new Entry();
			e.experience = experience;
			e.tag = tag;
			index = list.BinarySearch(e, m_comparer);
			if(index >= 0) {
				return m_values[tag][index] as T;
			}
			else {
				index = ~index;
				if(index > 0) {
					return m_values[tag][index-1] as T;
				}
				else {
					return m_values[tag][index] as T;
				}
			}
		}
		/// <summary>
		/// Returns the first entry strictly above experience, or null when there is none. With 10,
		/// 20, 30, a query of 20 or 25 gives 30, while 30 or 35 gives null.
		/// </summary>
		public T GetNext<T>(int experience, object tag) where T : class, ILevelable
		{
			if(!m_values.ContainsKey(tag)) {
				return null;
			}
			var list = m_values[tag];
			int index;
			var e = new Entry();
			e.experience = experience;
			e.tag = tag;
			index = list.BinarySearch(e, m_comparer);
			if(index >= 0) {
				if(index < m_values[tag].Count - 1) {
					return m_values[tag][index+1] as T;
				}
				else {
					return null;
				}
			}
			else {
				index = ~index;
				if(index == m_values[tag].Count) {
					return null;
				}
				if(index < m_values[tag].Count) {
					return m_values[tag][index] as T;
				}
				else {
					return null;
				}
			}
		}
		public T GetNext<T>(T obj) where T : class, ILevelable
		{
			var list = m_values[obj.tag];
			var index = list.BinarySearch(obj, m_comparer);
			if(index == list.Count - 1) {
				return null;
			}
			else {
				return list[index + 1] as T;
			}
		}
		/// <summary>
		/// At the first position, the entry itself is returned rather than null.
		/// </summary>
		public T GetPrev<T>(T obj) where T : class, ILevelable
		{
			var list = m_values[obj.tag];
			var index = list.BinarySearch(obj, m_comparer);
			if(index > 0) {
				return list[index-1] as T;
			}
			return list[index] as T;
		}
		public T GetLast<T>(object tag) where T : class, ILevelable
		{
			List<ILevelable> list = null;
			if(m_values.TryGetValue(tag, out list)) {
				return list[list.Count - 1] as T;
			}
			return null;
		}
		public T GetFirst<T>(object tag) where T : class, ILevelable
		{
			List<ILevelable> list = null;
			if(m_values.TryGetValue(tag, out list)) {
				return list[0] as T;
			}
			return null;
		}
	}
}
