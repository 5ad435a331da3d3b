using System;
using System.Collections.Generic;
using System.Reflection;

namespace President {
	/// <summary>
	/// The core of the generated StaticObjSerializer parts: the id registries they fill, the entry
	/// shapes, and the type-table blocks that no generated part holds.
	/// </summary>
	public partial class StaticObjSerializer {
		public static Dictionary<Type, int> typeToId = new Dictionary<Type, int>();
		public static Dictionary<Type, int> typeToIdDirect = new Dictionary<Type, int>();
		public static Dictionary<int, ClassInfo> typeTable = new Dictionary<int, ClassInfo>();
		public static bool enabled;

		/// <summary>
		/// How to build an object or a list (the int is the capacity) of the type stored under an id.
		/// </summary>
		public class ClassInfo {
			public Func<object> constructor;
			public Func<int, object> listConstructor;
			public Type type;
		}

		/// <summary>
		/// A polymorphic base: the concrete id is chosen by the value of the field fieldName, read as
		/// the enum member's name or its number; defaultTypeId serves when the field is absent.
		/// </summary>
		public class SubClassInfo : ClassInfo {
			public string fieldName;
			public DicKey fieldNameKey;
			public int defaultTypeId;
			public Dictionary<string, int> stringToTypeId;
			public Dictionary<int, int> intToTypeId;
		}

		// Each type-table block N holds the ids 20N to 20N+19; these blocks are built from the id
		// registrations and the [SuperClass]/[SubClass] attributes.
		static void RegisterTypeTable14() { RegisterTypeTableBlock(14); }
		static void RegisterTypeTable15() { RegisterTypeTableBlock(15); }
		static void RegisterTypeTable16() { RegisterTypeTableBlock(16); }
		static void RegisterTypeTable25() { RegisterTypeTableBlock(25); }
		static void RegisterTypeTable26() { RegisterTypeTableBlock(26); }
		static void RegisterTypeTable27() { RegisterTypeTableBlock(27); }
		static void RegisterTypeTable28() { RegisterTypeTableBlock(28); }
		static void RegisterTypeTable39() { RegisterTypeTableBlock(39); }
		static void RegisterTypeTable40() { RegisterTypeTableBlock(40); }
		static void RegisterTypeTable41() { RegisterTypeTableBlock(41); }
		static void RegisterTypeTable42() { RegisterTypeTableBlock(42); }
		static void RegisterTypeTable43() { RegisterTypeTableBlock(43); }
		static void RegisterTypeTable44() { RegisterTypeTableBlock(44); }

		static void RegisterTypeTableBlock(int block) {
			// typeToId sends a subclass to its polymorphic base's id; typeToIdDirect holds each type's own id.
			var types = new Dictionary<int, Type>();
			foreach (var kv in typeToId) types[kv.Value] = kv.Key;
			foreach (var kv in typeToIdDirect) types[kv.Value] = kv.Key;
			for (int id = block * 20; id < block * 20 + 20; id++) {
				Type type;
				if (types.TryGetValue(id, out type)) {
					typeTable[id] = CreateClassInfo(type);
				}
			}
		}

		static ClassInfo CreateClassInfo(Type type) {
			var super = (SuperClassAttribute)Attribute.GetCustomAttribute(type, typeof(SuperClassAttribute), false);
			ClassInfo info = new ClassInfo();
			if (super != null) {
				var sub = new SubClassInfo {
					fieldName = super.fieldName,
					fieldNameKey = new DicKey(super.fieldName),
					stringToTypeId = new Dictionary<string, int>(),
					intToTypeId = new Dictionary<int, int>(),
				};
				foreach (var subType in SubClassTable.GetClasses(super.targetEnum)) {
					int subId;
					if (!typeToIdDirect.TryGetValue(subType, out subId) && !typeToId.TryGetValue(subType, out subId)) continue;
					var label = ((SubClassAttribute)Attribute.GetCustomAttribute(subType, typeof(SubClassAttribute), false)).label;
					sub.stringToTypeId[label.ToString()] = subId;
					sub.intToTypeId[Convert.ToInt32(label)] = subId;
				}
				sub.intToTypeId.TryGetValue(0, out sub.defaultTypeId);
				info = sub;
			}
			var listType = typeof(List<>).MakeGenericType(type);
			var creatable = !type.IsAbstract && !type.IsInterface && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			info.type = type;
			info.constructor = () => creatable ? Activator.CreateInstance(type, true) : null;
			info.listConstructor = x => Activator.CreateInstance(listType, x);
			return info;
		}
	}
}
