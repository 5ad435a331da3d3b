using System.Collections.Generic;

namespace President
{
	/// <summary>
	/// A first-in first-out queue from which any element can also be taken out.
	/// </summary>
	public class BetterQueue<T>
	{
		private readonly LinkedList<T> m_items = new LinkedList<T>();

		public int Count
		{
			get { return m_items.Count; }
		}

		public void Enqueue(T item)
		{
			m_items.AddLast(item);
		}

		public T Dequeue()
		{
			var item = m_items.First.Value;
			m_items.RemoveFirst();
			return item;
		}

		public T Peek()
		{
			return m_items.First.Value;
		}

		public bool Remove(T item)
		{
			return m_items.Remove(item);
		}
	}
}
