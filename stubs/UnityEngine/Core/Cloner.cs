// Part of the engine stand-in (not Unity API): the copying behind Object.Instantiate. A GameObject is copied
// with its children and components; references that point inside the copied hierarchy lead to the copies.
// Fields of game scripts are copied as Unity serializes them (public or [SerializeField], of a serializable
// type); the engine's and plug-ins' own components keep all their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Cloner {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation) {
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)sourceRoot == null) {
				// An asset such as a material: a copy of its fields with its own collections.
				var copy = original.CopyObject();
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var pairs = new List<(Component, Component)>();
			var root = CloneTree(sourceRoot, map, pairs);
			foreach (var (from, to) in pairs) {
				if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
				CopyFields(from, to, map);
			}
			// A copy of a placeholder prefab is a prefab instance too: its null references get blank objects.
			if (sourceRoot.m_blank)
				foreach (var (_, to) in pairs) if (to is MonoBehaviour b) Placeholder.FillReferences(b);
			root.name = sourceRoot.name + "(Clone)";
			var t = root.transform;
			if ((object)parent != null) parent.Adopt(t);
			if (position.HasValue) {
				t.position = position.Value;
				t.rotation = rotation.Value;
			} else if ((object)parent == null) {
				t.position = sourceRoot.transform.position;
				t.rotation = sourceRoot.transform.rotation;
			}
			if (root.activeInHierarchy) EngineLoop.Propagate(root, true);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs) {
			var copy = new GameObject(source.name, true) { layer = source.layer, tag = source.tag };
			copy.m_activeSelf = source.m_activeSelf;
			copy.m_blank = source.m_blank;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (var c in source.m_components) {
				if (c is Transform || c.m_destroyed) continue;
				var cc = copy.Attach(c.GetType());
				map[c] = cc;
				pairs.Add((c, cc));
			}
			foreach (var child in source.transform.m_children) copy.transform.Adopt(CloneTree(child.gameObject, map, pairs).transform);
			return copy;
		}

		// Copies the fields declared below the engine's own base classes.
		static void CopyFields(object from, object to, Dictionary<object, object> map) {
			for (var type = from.GetType(); type != null && !IsCoreBase(type); type = type.BaseType) {
				bool engine = IsEngine(type);
				foreach (var f in type.GetFields(Declared)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!engine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serializable(f.FieldType))) continue;
					var value = CopyValue(f.GetValue(from), engine, map);
					if (value != Skip) f.SetValue(to, value);
				}
			}
		}

		static object CopyValue(object value, bool engine, Dictionary<object, object> map) {
			if (value == null || value is string || value.GetType().IsValueType) return value;
			if (map.TryGetValue(value, out var mapped)) return mapped;
			if (value is Object) return value;
			var type = value.GetType();
			if (value is Array array && type.GetArrayRank() == 1) {
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), engine, map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) copy.Add(CopyValue(item, engine, map));
				return copy;
			}
			if (type.Assembly == typeof(object).Assembly) {
				// Other library collections (dictionaries, sets): the engine's own get a copy; Unity keeps none of a script's.
				if (!engine) return Skip;
				try { return Activator.CreateInstance(type, value); } catch (MissingMethodException) { return value; }
			}
			if ((IsMarkedSerializable(type) || IsEngine(type)) && !(value is Delegate)) {
				// A serializable class (or a plain engine class such as AnimationCurve): copied field by field.
				var copy = type.GetConstructor(Declared, Type.EmptyTypes) != null
					? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			return engine ? value : Skip;
		}

		// The field types Unity serializes in a script.
		static bool Serializable(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && (IsMarkedSerializable(t) || IsEngine(t)) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t));
		}

		static bool IsMarkedSerializable(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		static bool IsCoreBase(Type t) {
			return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);
		}

		static bool IsEngine(Type t) {
			var assembly = t.Assembly.GetName().Name;
			return assembly == "UnityEngine" || assembly == "Plugins";
		}
	}
}
