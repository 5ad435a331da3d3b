/*
 * Holds, for each area, a grid of field types loaded from definition data, and checks whether a
 * building's footprint fits on it. FieldTypeData stores the grid as references by id in a
 * two-dimensional array. It writes and reads that array as nested lists, and resolves the
 * references into a cached array on first use. AreaFieldTypeIndexer keys each loaded def by its
 * area id so that GetArea can find the grid for an area.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class AreaFieldTypeDef : Def<AreaFieldTypeDef>, IStaticSerializable
	{
		/// <summary>
		/// Reference to the area, read from the "areaId" key; the indexer below uses its id as the
		/// lookup key.
		/// </summary>
		[SerializableField("areaId")]
		protected Def<AreaDef>.Ref m_area;

		public AreaDef area
		{
			get { return m_area.Value; }
		}

		/// <summary>
		/// Field-type grid for this area, indexed [x, y].
		/// </summary>
		[SerializableField("tileData")]
		private FieldTypeData m_maps;

		/// <summary>
		/// Walks every cell of the rectangle, rounding each coordinate to the nearest integer (for
		/// example (2.4, 3.6) checks cell (2, 4)), and returns on the first failure. A cell outside
		/// the grid gives FailedByInviolableArea. A cell whose type is not in the building's
		/// placableFieldType gives a failure with the ground message naming that type. Succeeded is
		/// returned only when every cell passes.
		/// </summary>
		public CheckPlacableResult PlacableBuilding (RectArea area, IHasBuildingDef def)
		{
			//エリア内の全てのマスの属性が、配置できるものに設定されているか
			List<FieldTypeDef> defs = def.def.placableFieldType;
			// One array is reused for every cell; InField and GetFieldType read only indexes 0 and
			// 1.
			int[] pos = new int[2];
			foreach (UnityEngine.Vector2 v in area) {
				pos [0] = UnityEngine.Mathf.RoundToInt (v.x);
				pos [1] = UnityEngine.Mathf.RoundToInt (v.y);
				// Checked before GetFieldType, so an out-of-grid cell returns a failure here
				// instead of throwing.
				if (!m_maps.InField (pos)) {
					return CheckPlacableResult.FailedByInviolableArea;
				}
				var type = m_maps.GetFieldType (pos);
				if (!defs.Contains (type)) {
					return new CheckPlacableResult (
						false,
						false,
						false,
						false,
						Message.Common_msg.BUILDING_ERROR_FAILED_BY_GROUND,
						string.Format (
							GameString.GetString (Message.Common_msg.CANNOT_PUT_BUILDING),
							type.name));
				}
			}
			return CheckPlacableResult.Succeeded;
		}

		public FieldTypeDef GetFieldType (int x, int y)
		{
			// Throws ArgumentOutOfRangeException when (x, y) lies outside the grid.
			return m_maps.GetFieldType (new int[]{ x, y });
		}

		public class FieldTypeData : IObjSerializable, IObjDeserializable
		{
			/// <summary>
			/// Field types as references by id; filled by Deserialize.
			/// </summary>
			private Def<FieldTypeDef>.Ref[,] m_fields;

			private FieldTypeDef[,] m_fieldsTemp;

			/// <summary>
			/// Returns null until Deserialize has run. The first read resolves every Ref into
			/// m_fieldsTemp, and later reads return that cached array.
			/// </summary>
			public FieldTypeDef[,] fields {
				get {
					if (m_fields == null) {
						return null;
					}

					if (m_fieldsTemp == null) {
						m_fieldsTemp = new FieldTypeDef[m_fields.GetLength (0), m_fields.GetLength (1)];
						for (int x = 0; x < m_fields.GetLength (0); x++) {
							for (int y = 0; y < m_fields.GetLength (1); y++) {
								m_fieldsTemp [x, y] = m_fields [x, y].Value;
							}
						}
					}
					return m_fieldsTemp;
				}
			}
				

			/// <summary>
			/// Each first index becomes one inner list of ids; for example, a 2 x 4 grid becomes
			/// two lists of four ids.
			/// </summary>
			public object Serialize (SerializationContext ctx)
			{
				//[x,y] 配列をjsonに持っていくと、[x][y] 配列になってくれないので。
				List<List<int>> serializeElems = new List<List<int>> ();

				for (int i = 0; i < m_fields.GetLength (0); i++) {
					serializeElems.Add (new List<int> ());

					for (int j = 0; j < m_fields.GetLength (1); j++) {
						serializeElems [i].Add (m_fields [i, j].id);
					}
				}
				return ObjSerializer.Serialize (serializeElems, ctx);
			}

			/// <summary>
			/// The outer count sets the first dimension and the first inner list's count sets the
			/// second. Each id is wrapped in an XorInt built with ctx before becoming a Ref. For
			/// example, [[1,1,2,3],[1,2,3,4]] gives a 2 x 4 array in which [1, 3] refers to id 4.
			/// </summary>
			public void Deserialize (SerializationContext ctx, IDeserializationRoot o)
			{
				var data = ObjSerializer.Deserialize <List<List<int>>> (o, ctx);
				m_fields = new Def<FieldTypeDef>.Ref[data.Count, data [0].Count];

				for (int i = 0; i < data.Count; i++) {
					for (int j = 0; j < data[i].Count; j++) {
						m_fields [i, j] = new Def<FieldTypeDef>.Ref (new XorInt (data [i] [j], ctx));
					}
				}
			}

			/// <summary>
			/// Requires exactly two coordinates, otherwise it throws InvalidReferenceException; a
			/// position outside the grid throws ArgumentOutOfRangeException.
			/// </summary>
			public FieldTypeDef GetFieldType (int[] pos)
			{
				if (pos.Length != 2) {
					throw new InvalidReferenceException ("position format Error:" + pos);
				}

				if (!InField (pos)) {
					throw new System.ArgumentOutOfRangeException ("position size Error:" + pos);
				}

				return fields [pos [0], pos [1]];
			}

			public bool InField (int[] pos)
			{
				// The first coordinate is bounded by the outer list count, the second by the inner
				// list count.
				return pos [0] >= 0 && pos [1] >= 0 && pos [0] < fields.GetLength (0) && pos [1] < fields.GetLength (1);
			}
		}

		/// <summary>
		/// Returns null when no def has been registered for that area's id.
		/// </summary>
		public static AreaFieldTypeDef GetArea (AreaDef area)
		{
			return Indexer <AreaFieldTypeIndexer> ().Get (area);
		}

		/// <summary>
		/// Deserializes a 2 x 4 grid of ids with a null context, then loads four field type defs
		/// with ids 1 to 4 through Def.Load.
		/// </summary>
		[UnitTest]
		public static void Test ()
		{
			var data = MiniJSON.Json.Deserialize (
				@"[[1,1,2,3],[1,2,3,4]]");

			ObjSerializer.Deserialize <FieldTypeData> (new DeserializationRoot (data), null);


			var FieldTypeDefs = MiniJSON.Json.Deserialize (
				"[{\"id\":1,\"name\":\"陸\"},{\"id\":2,\"name\":\"海\"},{\"id\":3,\"name\":\"空\"},{\"id\":4,\"name\":\"砂\"}]");

			List<FieldTypeDef> defs = ObjSerializer.Deserialize <List<FieldTypeDef>> (new DeserializationRoot (FieldTypeDefs), null);
			Def<FieldTypeDef>.Load (defs);

		}
	}

	/// <summary>
	/// Keeps one def per area id; adding a second def for the same area replaces the first.
	/// </summary>
	public class AreaFieldTypeIndexer : Indexer<AreaFieldTypeDef>
	{
		private Dictionary<int, AreaFieldTypeDef> m_elements = new Dictionary<int, AreaFieldTypeDef> ();

		public override void OnRemoveElement (AreaFieldTypeDef o)
		{
			m_elements.Remove (o.area.id);
		}

		public override void OnAddElement (AreaFieldTypeDef o)
		{
			m_elements [o.area.id] = o;
		}

		public AreaFieldTypeDef Get (AreaDef area)
		{
			if (m_elements.ContainsKey (area.id)) {
				return m_elements [area.id];
			}
			return null;
		}
	}
}
