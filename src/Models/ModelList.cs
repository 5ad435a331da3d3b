using System.Collections;
using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Models of one kind kept in a list, read from and written as a plain list of them.
	/// </summary>
	public abstract class ModelList<T> : IEnumerable<T>, IObjDeserializable where T : class
	{
		protected readonly List<T> m_items = new List<T>();

		public IEnumerator<T> GetEnumerator()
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
				var item = (T)ObjSerializer.DeserializeImpl(ctx, typeof(T), o);
				o.Pop();
				if (item != null)
				{
					m_items.Add(item);
				}
			}
		}
	}
}
