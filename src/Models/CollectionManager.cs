using System;
using System.Collections;
using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// A keyed list of models of one kind, in the order they were added, looked up by hash. It is
	/// read from and written as a plain list of its models. Actions hold their targets as Refs and
	/// resolve them against the collection when they run.
	/// </summary>
	public class CollectionManager<T> : IEnumerable<T>, IObjDeserializable where T : IHasHash
	{
		/// <summary>
		/// A model held by its hash; it is written as the hash string.
		/// </summary>
		public class Ref : IObjDeserializable, IObjSerializable
		{
			string m_hash;

			protected Ref()
			{
			}

			public Ref(T model)
			{
				m_hash = model == null ? null : model.hash;
			}

			public Ref(string hash)
			{
				m_hash = hash;
			}

			public string hash
			{
				get { return m_hash; }
			}

			public bool isValid
			{
				get { return !string.IsNullOrEmpty(m_hash); }
			}

			/// <summary>
			/// The model with this hash in the collection; default (null) when it is not there.
			/// </summary>
			public T GetValue(CollectionManager<T> collection)
			{
				if (collection == null || !isValid) return default(T);
				return collection.GetByHash(m_hash);
			}

			void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
			{
				m_hash = o.stringValue;
			}

			object IObjSerializable.Serialize(SerializationContext ctx)
			{
				return m_hash;
			}

			public override bool Equals(object obj)
			{
				var other = obj as Ref;
				return other != null && other.m_hash == m_hash;
			}

			public override int GetHashCode()
			{
				return m_hash == null ? 0 : m_hash.GetHashCode();
			}

			public override string ToString()
			{
				return string.Format("{0}.Ref#{1}", typeof(T).Name, m_hash);
			}
		}

		/// <summary>
		/// Ends a Modify: the collection files the model again and tells its listeners.
		/// </summary>
		protected class Modification : IDisposable
		{
			readonly Action m_onDispose;
			bool m_disposed;

			public Modification(Action onDispose)
			{
				m_onDispose = onDispose;
			}

			public void Dispose()
			{
				if (m_disposed) return;
				m_disposed = true;
				if (m_onDispose != null) m_onDispose();
			}
		}

		protected List<T> m_items = new List<T>();
		protected Dictionary<string, T> m_hashes = new Dictionary<string, T>();

		public CollectionManager()
		{
		}

		public CollectionManager(IEnumerable<T> items)
		{
			foreach (var item in items)
			{
				Insert(item);
			}
		}

		public int Count
		{
			get { return m_items.Count; }
		}

		public T GetByHash(string hash)
		{
			T value;
			if (hash != null && m_hashes.TryGetValue(hash, out value))
			{
				return value;
			}
			return default(T);
		}

		public bool Contains(T item)
		{
			return item != null && item.hash != null && m_hashes.ContainsKey(item.hash) && ReferenceEquals(m_hashes[item.hash], item);
		}

		public virtual void Add(T item)
		{
			Insert(item);
		}

		public virtual void Remove(T item)
		{
			Delete(item);
		}

		/// <summary>
		/// Use in a using block around a change of the model; at its end the collection takes the
		/// change in.
		/// </summary>
		public virtual IDisposable Modify(T item)
		{
			return new Modification(null);
		}

		/// <summary>
		/// Adds the model to the list and the hash table, with nothing else.
		/// </summary>
		protected void Insert(T item)
		{
			m_items.Add(item);
			if (item.hash != null)
			{
				m_hashes[item.hash] = item;
			}
		}

		/// <summary>
		/// Takes the model out of the list and the hash table, with nothing else.
		/// </summary>
		protected bool Delete(T item)
		{
			var removed = m_items.Remove(item);
			if (removed && item.hash != null)
			{
				T value;
				if (m_hashes.TryGetValue(item.hash, out value) && ReferenceEquals(value, item))
				{
					m_hashes.Remove(item.hash);
				}
			}
			return removed;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return m_items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Read from a list of the models.
		/// </summary>
		public virtual void Deserialize(SerializationContext ctx, IDeserializationRoot o)
		{
			m_items.Clear();
			m_hashes.Clear();
			int count = o.listCount;
			for (int i = 0; i < count; i++)
			{
				o.Push(i);
				var item = (T)ObjSerializer.DeserializeImpl(ctx, typeof(T), o);
				o.Pop();
				if (item != null)
				{
					Insert(item);
				}
			}
		}
	}
}
