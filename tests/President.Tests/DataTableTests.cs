/*
 * Tests the static Def<T> tables and the serializers that fill them. Rows are built as plain
 * dictionary trees and packed with MsgPack. They are then read into defs through Serializer and
 * reached by Get, Ref and SafeGet. The tests also cover errors for a missing key or a wrong value
 * type, the round trip of XorInt and XorFloat, the swap from Prepare to LoadFromPrepared, and
 * MsgPack keeping each node's type. Def<T> tables are static, so Load, Prepare and Unload change
 * what later code sees for that def type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using President.Models.Defs;
using Xunit;

namespace President.Tests {
	public class DataTableTests {
		/// <summary>
		/// A successRate list is added only when keys are given, so calling BuyoutRate with an id
		/// alone builds a row without that key.
		/// </summary>
		static Dictionary<string, object> BuyoutRate(int id, params List<object>[] successKeys) {
			var row = new Dictionary<string, object> {
				{ "id", id },
				{ "priceRate", new List<object> { new List<object> { 0.0, 1.0, 0.0, 0.0 }, new List<object> { 100.0, 3.0, 0.0, 0.0 } } },
			};
			if (successKeys.Length > 0) row["successRate"] = new List<object>(successKeys);
			return row;
		}

		/// <summary>
		/// Each entry holds four numbers: the time and the value first, then two zeros.
		/// </summary>
		static List<object> Key(double time, double value) {
			return new List<object> { time, value, 0.0, 0.0 };
		}

		[Fact]
		public void DefTableLoadsFromMessagePackAndIsReachedByIdAndRef() {
			var bytes = MsgPack.MsgPack.Serialize(new List<object> { BuyoutRate(7, Key(0, 0), Key(1, 1)) });
			// After Load, row 7 can be reached by Get, by Ref and by SafeGet.
			Def<BuyoutRateDef>.Load(Serializer.Deserialize<List<BuyoutRateDef>>(bytes));

			var def = Def<BuyoutRateDef>.Get(7);
			Assert.Equal(7, def.id);
			Assert.Same(def, new Def<BuyoutRateDef>.Ref(7).Value);
			// At 50, halfway between value 1 at time 0 and value 3 at time 100, the rate is 2,
			// checked to three decimal places.
			Assert.Equal(2f, def.GetPriceRateWithBuildingValue(50f), 3);
			// SafeGet gives null for an unknown id, whereas Get throws, as the end of the
			// prepared-table test shows.
			Assert.Null(Def<BuyoutRateDef>.SafeGet(8));
		}

		[Fact]
		public void MissingRequiredKeyAndWrongNodeTypeAreErrors() {
			var noSuccessRate = MsgPack.MsgPack.Serialize(new List<object> { BuyoutRate(1) });
			var missing = Assert.ThrowsAny<SerializationException>(() => Serializer.Deserialize<List<BuyoutRateDef>>(noSuccessRate));
			// The error text names the missing key.
			Assert.Contains("successRate", missing.ToString());

			// AttributeDef has no generated reader: the reflection path reads its [SerializableField]s.
			var attribute = Serializer.jsonSerializer.Deserialize<AttributeDef>("{\"id\": 4, \"v\": 2}");
			Assert.Equal(4, attribute.id);
			// A string where an integer id is expected throws rather than being converted.
			Assert.ThrowsAny<SerializationException>(() => Serializer.jsonSerializer.Deserialize<AttributeDef>("{\"id\": \"four\"}"));
		}

		[Fact]
		public void MaskedValuesRoundTripThroughTheSerializer() {
			// Both types take plain int and float values through implicit conversion, and cast
			// back to them.
			XorInt count = 1234567;
			XorFloat rate = 0.25f;
			Assert.Equal(1234567, (int)count);
			var tree = ObjSerializer.Serialize(new List<XorFloat> { rate });
			// The tree that ObjSerializer produces is read back through a DeserializationRoot.
			var back = ObjSerializer.Deserialize<List<XorFloat>>(new DeserializationRoot(tree));
			Assert.Equal(0.25f, (float)back[0]);
		}

		[Fact]
		public void PreparedTableReplacesRowsOnlyWhenLoadedFromPrepared() {
			var reader = Serializer.jsonSerializer;
			Def<AttributeDef>.Load(new List<AttributeDef> { reader.Deserialize<AttributeDef>("{\"id\": 1}") });
			// Prepare only stores the rows. Row 1 is still in use until LoadFromPrepared runs.
			Def<AttributeDef>.Prepare(new List<AttributeDef> { reader.Deserialize<AttributeDef>("{\"id\": 2}") });
			Assert.NotNull(Def<AttributeDef>.SafeGet(1));
			Def<AttributeDef>.LoadFromPrepared();
			// After the swap row 1 is gone, so the prepared rows replace the table rather than
			// merging into it.
			Assert.Null(Def<AttributeDef>.SafeGet(1));
			Assert.Equal(2, Def<AttributeDef>.Get(2).id);
			// No table prepared since: the rows in use stay.
			Def<AttributeDef>.LoadFromPrepared();
			Assert.Equal(2, new Def<AttributeDef>.Ref(2).Value.id);
			// Unload empties the table, after which Get throws KeyNotFoundException.
			Def<AttributeDef>.Unload();
			Assert.Throws<KeyNotFoundException>(() => Def<AttributeDef>.Get(2));
		}

		[Fact]
		public void MessagePackKeepsTheShapeOfPlainTrees() {
			// The tree has one node of each kind: string, negative int, a long beyond the int
			// range, double, bool, null, bytes and list.
			var tree = new Dictionary<string, object> {
				{ "name", "park" }, { "level", -3 }, { "big", 5000000000L }, { "rate", 0.5 },
				{ "open", true }, { "none", null }, { "data", new byte[] { 1, 2 } }, { "list", new List<object> { 1, "a" } },
			};
			var root = new DeserializationRoot(MsgPack.MsgPack.Deserialize(MsgPack.MsgPack.Serialize(tree)));
			// Push moves down to a key's node and Pop moves back up. Every Push is paired with a
			// Pop, so each key is read from the root.
			Assert.Equal("park", root.Push(new DicKey("name")).stringValue); root.Pop();
			Assert.Equal(-3, root.Push(new DicKey("level")).intValue); root.Pop();
			Assert.Equal(5000000000L, root.Push(new DicKey("big")).longValue); root.Pop();
			Assert.Equal(0.5, root.Push(new DicKey("rate")).doubleValue); root.Pop();
			Assert.True(root.Push(new DicKey("open")).boolValue); root.Pop();
			Assert.True(root.Push(new DicKey("none")).isNull); root.Pop();
			Assert.Equal(new byte[] { 1, 2 }, root.Push(new DicKey("data")).rawValue); root.Pop();
			Assert.Equal(2, root.Push(new DicKey("list")).listCount); root.Pop();
			// A key that is not there makes TryPush return false instead of throwing.
			Assert.False(root.TryPush(new DicKey("missing")));
		}
	}
}
