using System.Collections;
using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// The buildings (by parameter id) that came into storage since the player last looked at it,
	/// kept with the player's settings as a list of the ids.
	/// </summary>
	public class StorageNewArrivalItems : IEnumerable<int>, IObjDeserializable
	{
		readonly List<int> m_items = new List<int>();

		public IEnumerator<int> GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
		{
			m_items.Clear();
			for (int i = 0; i < o.listCount; i++)
			{
				o.Push(i);
				m_items.Add(o.intValue);
				o.Pop();
			}
		}
	}
}
