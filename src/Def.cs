using System;
using System.Collections.Generic;
using System.Linq;

namespace President {
	/// <summary>
	/// A row of a data table. Rows without their own Deserialize are filled by reflection over
	/// their [SerializableField] fields.
	/// </summary>
	public abstract class Def : IStaticSerializable, IValidatable {
		[SerializableField("id")]
		protected XorInt m_id;

		[SerializableField("v")]
		[Optional]
		protected XorInt m_compatibleVersion;

		public int id { get { return m_id; } }

		public virtual void Validate() {
		}

		public virtual void Deserialize(SerializationContext ctx, IDeserializationRoot root) {
			ObjSerializer.DeserializeByReflection(ctx, this, root);
		}
	}

	/// <summary>
	/// The table of T: the rows loaded by DefManager, looked up by id or through indexers.
	/// </summary>
	public abstract class Def<T> : Def where T : Def {
		/// <summary>
		/// One loaded list with its id lookup and the indexers built from it. A table is replaced
		/// as a whole, so readers never see a half-loaded one.
		/// </summary>
		class Table {
			public readonly List<T> list;
			public readonly Dictionary<int, T> byId = new Dictionary<int, T>();
			public readonly Dictionary<Type, Models.Defs.Indexer> indexers = new Dictionary<Type, Models.Defs.Indexer>();

			public Table(List<T> list) {
				this.list = list;
				// A later row with the same id replaces the earlier one.
				foreach (var def in list) {
					byId[def.id] = def;
				}
			}
		}

		static Table s_table = new Table(new List<T>());
		static Table s_prepared;

		public Ref Reference { get { return new Ref(m_id); } }

		/// <summary>
		/// Throws when no row has the id; SafeGet returns null instead.
		/// </summary>
		public static T Get(int id) {
			T def;
			if (!s_table.byId.TryGetValue(id, out def)) {
				throw new KeyNotFoundException(string.Format("{0} id {1} not found", typeof(T).Name, id));
			}
			return def;
		}

		public static T SafeGet(int id) {
			T def;
			s_table.byId.TryGetValue(id, out def);
			return def;
		}

		/// <summary>
		/// The rows in the order they were loaded.
		/// </summary>
		public static IEnumerable<T> GetAll() {
			return s_table.list;
		}

		/// <summary>
		/// The indexer of type I over the loaded rows, built on first use and kept until the table
		/// is replaced or reloaded.
		/// </summary>
		public static I Indexer<I>() where I : Models.Defs.Indexer, new() {
			var table = s_table;
			Models.Defs.Indexer indexer;
			if (!table.indexers.TryGetValue(typeof(I), out indexer)) {
				indexer = new I();
				indexer.Initialize(table.list.Cast<object>().ToList());
				table.indexers[typeof(I)] = indexer;
			}
			return (I)indexer;
		}

		public static void Load(List<T> list) {
			s_table = new Table(list);
		}

		public static void Unload() {
			s_table = new Table(new List<T>());
		}

		/// <summary>
		/// Rebuilds the id lookup and drops the indexers, keeping the loaded rows.
		/// </summary>
		public static void Reload() {
			s_table = new Table(s_table.list);
		}

		/// <summary>
		/// Builds the table off to the side, so the current rows stay in use until
		/// LoadFromPrepared.
		/// </summary>
		public static void Prepare(List<T> list) {
			s_prepared = new Table(list);
		}

		/// <summary>
		/// Puts the prepared table in use. Without one (its load failed), the current rows stay.
		/// </summary>
		public static void LoadFromPrepared() {
			if (s_prepared != null) {
				s_table = s_prepared;
				s_prepared = null;
			}
		}

		/// <summary>
		/// A reference to a row of T by id, resolved on each read, so it can be made before the
		/// table is loaded.
		/// </summary>
		public class Ref : President.Ref {
			public Ref(XorInt id) {
				m_id = id;
			}

			public Ref(int id) {
				m_id = id;
			}

			/// <summary>
			/// Throws when the row does not exist.
			/// </summary>
			public T Value { get { return Get(id); } }

			/// <summary>
			/// Null when the row does not exist.
			/// </summary>
			public T SafeValue { get { return SafeGet(id); } }

			public bool isValid { get { return SafeValue != null; } }

			/// <summary>
			/// References are made afresh for each lookup, so two of one table with the same id are
			/// equal.
			/// </summary>
			public override bool Equals(object obj) {
				var other = obj as Ref;
				return other != null && other.id == id;
			}

			public override int GetHashCode() {
				return id;
			}
		}

		/// <summary>
		/// A reference to a row of T that is known to be of the subclass U.
		/// </summary>
		public class Ref<U> : President.Ref where U : T {
			public Ref(XorInt id) {
				m_id = id;
			}

			public U Value { get { return (U)Get(id); } }

			public static implicit operator Ref<U>(Ref reference) {
				return reference == null ? null : new Ref<U>(reference.id);
			}
		}
	}
}
