using System.Collections.Generic;
using System.Runtime.Serialization;
using President.Models.Defs;
using Xunit;

namespace President.Tests {
	public class DataTableTests {
		static Dictionary<string, object> BuyoutRate(int id, params List<object>[] successKeys) {
			var row = new Dictionary<string, object> {
				{ "id", id },
				{ "priceRate", new List<object> { new List<object> { 0.0, 1.0, 0.0, 0.0 }, new List<object> { 100.0, 3.0, 0.0, 0.0 } } },
			};
			if (successKeys.Length > 0) row["successRate"] = new List<object>(successKeys);
			return row;
		}

		static List<object> Key(double time, double value) {
			return new List<object> { time, value, 0.0, 0.0 };
		}

		[Fact]
		public void DefTableLoadsFromMessagePackAndIsReachedByIdAndRef() {
			var bytes = MsgPack.MsgPack.Serialize(new List<object> { BuyoutRate(7, Key(0, 0), Key(1, 1)) });
			Def<BuyoutRateDef>.Load(Serializer.Deserialize<List<BuyoutRateDef>>(bytes));

			var def = Def<BuyoutRateDef>.Get(7);
			Assert.Equal(7, def.id);
			Assert.Same(def, new Def<BuyoutRateDef>.Ref(7).Value);
			Assert.Equal(2f, def.GetPriceRateWithBuildingValue(50f), 3);
			Assert.Null(Def<BuyoutRateDef>.SafeGet(8));
		}

		[Fact]
		public void MissingRequiredKeyAndWrongNodeTypeAreErrors() {
			var noSuccessRate = MsgPack.MsgPack.Serialize(new List<object> { BuyoutRate(1) });
			var missing = Assert.ThrowsAny<SerializationException>(() => Serializer.Deserialize<List<BuyoutRateDef>>(noSuccessRate));
			Assert.Contains("successRate", missing.ToString());

			// AttributeDef has no generated reader: the reflection path reads its [SerializableField]s.
			var attribute = Serializer.jsonSerializer.Deserialize<AttributeDef>("{\"id\": 4, \"v\": 2}");
			Assert.Equal(4, attribute.id);
			Assert.ThrowsAny<SerializationException>(() => Serializer.jsonSerializer.Deserialize<AttributeDef>("{\"id\": \"four\"}"));
		}

		[Fact]
		public void MaskedValuesRoundTripThroughTheSerializer() {
			XorInt count = 1234567;
			XorFloat rate = 0.25f;
			Assert.Equal(1234567, (int)count);
			var tree = ObjSerializer.Serialize(new List<XorFloat> { rate });
			var back = ObjSerializer.Deserialize<List<XorFloat>>(new DeserializationRoot(tree));
			Assert.Equal(0.25f, (float)back[0]);
		}
	}
}
