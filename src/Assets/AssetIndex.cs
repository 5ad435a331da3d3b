/*
 * Keeps an index of asset entries with id, hash, version and a keep flag, read by a hand-written
 * Deserialize. Touch marks an entry as kept and raises its version when the hash changes. Truncate
 * drops entries that were not touched, and DiffIds compares two indexes to list the ids whose
 * versions rose or that are new. keep is never read by Deserialize, so loaded entries start
 * unkept.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Assets
{
	[StaticSerializable]
	public class AssetIndex : IStaticSerializable
	{
		[StaticSerializable]
		public class Entry : IStaticSerializable
		{
			public bool keep;
			
			[SerializableField("id")]
			public string id;
			
			[SerializableField("version")]
			[Optional]
			XorInt m_version;
			
			[SerializableField("hash")]
			[Optional]
			public string hash;
			
			public Entry() {}
			public Entry(string id) { this.id = id; }

			static DicKey __id = new DicKey("id");
			static DicKey __m_version = new DicKey("version");
			static DicKey __hash = new DicKey("hash");

			void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
			{
				var node = dic.Push(__id);
				// id is required, so Push is used rather than TryPush; a string node is read
				// directly, anything else through the general deserializer.
				id = node.isString ? node.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), node);
				dic.Pop();

				// version and hash are optional; TryPush skips them when absent.
				if(dic.TryPush(__m_version))
				{
					m_version = new XorInt(dic.intValue, ctx);
					dic.Pop();
				}

				if(dic.TryPush(__hash))
				{
					hash = dic.isString ? dic.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), dic);
					dic.Pop();
				}
			}
			
			public int version {
				get { return m_version; }
				set { m_version = value; }
			}
		}
		
		[SerializableField("entries")]
		List<Entry> m_entries = new List<Entry>();

		static DicKey __m_entries = new DicKey("entries");

		void IStaticSerializable.Deserialize (SerializationContext ctx, IDeserializationRoot dic)
		{
			var list = dic.Push(__m_entries);
			// A null entries node leaves m_entries null rather than an empty list.
			if(list.isNull)
			{
				m_entries = null;
			}
			else
			{
				int count = list.listCount;
				m_entries = new List<Entry>(count);
				for(int i = 0; i < count; i++)
				{
					list.Push(i);
					Entry e = (Entry)ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(Entry), list);
					list.Pop();
					m_entries.Add(e);
				}
			}
			dic.Pop();
		}

		public string[] getIds()
		{
			return m_entries.Select (e => e.id).ToArray();
		}

		public void Truncate()
		{
			m_entries = m_entries.Where (x => x.keep).ToList();
		}
		
		public Entry CreateOrGet(string id)
		{
			// Linear search; if ids repeat, the first match wins.
			int i = m_entries.FindIndex (x => x.id == id);
			if(i < 0)
			{
				Entry e = new Entry(id);
				m_entries.Add(e);
				return e;
			}
			return m_entries[i];
		}

		public void Touch(string id, string hash)
		{
			var entry = CreateOrGet(id);
			entry.keep = true;
			
			// Only a changed hash raises the version, for example 2 to 3; touching with the same
			// hash just keeps the entry.
			if(entry.hash != hash)
			{
				entry.hash = hash;
				entry.version += 1;
			}
		}
		
		public Entry Get(string id)
		{
			return m_entries.Find(x => x.id == id);
		}

		public static string[] DiffIds(AssetIndex oldIndex, AssetIndex newIndex)
		{
			// With no old index, every id in the new index is reported.
			if(oldIndex == null)
				return newIndex.m_entries.Select(x => x.id).ToArray();
			
			// An id is listed when the old index lacks it or holds a lower version, e.g. old 3 and
			// new 4; equal versions are skipped, and ids only in the old index are never listed.
			return newIndex.m_entries.Where(newEntry => {
					AssetIndex.Entry oldEntry = oldIndex.Get(newEntry.id);
					if(oldEntry == null)
						return true;
					return oldEntry.version < newEntry.version;
				}).Select(x => x.id).ToArray();
		}
	}
}
