// Part of the engine stand-in (not Unity API): finds and calls a script's message methods by name through
// reflection, private ones and those of base classes included, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal sealed class Messages {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, Messages> s_tables = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string, Type), MethodInfo> s_methods = new Dictionary<(Type, string, Type), MethodInfo>();

		internal MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy;
		internal MethodInfo onApplicationPause, onApplicationQuit, onApplicationFocus;

		// The message methods of a script class, looked up once per class.
		internal static Messages For(Type type) {
			lock (s_tables) {
				if (s_tables.TryGetValue(type, out var table)) return table;
				table = new Messages {
					awake = Find(type, "Awake", false, null), onEnable = Find(type, "OnEnable", false, null),
					start = Find(type, "Start", false, null), update = Find(type, "Update", false, null),
					lateUpdate = Find(type, "LateUpdate", false, null), onDisable = Find(type, "OnDisable", false, null),
					onDestroy = Find(type, "OnDestroy", false, null), onApplicationQuit = Find(type, "OnApplicationQuit", false, null),
					onApplicationPause = Find(type, "OnApplicationPause", true, false),
					onApplicationFocus = Find(type, "OnApplicationFocus", true, false),
				};
				return s_tables[type] = table;
			}
		}

		// The nearest method of that name taking the argument (when one is given) or nothing.
		internal static MethodInfo Find(Type type, string name, bool hasArg, object arg) {
			var argType = hasArg ? arg?.GetType() ?? typeof(object) : null;
			lock (s_methods) {
				if (s_methods.TryGetValue((type, name, argType), out var found)) return found;
				MethodInfo withArg = null, withoutArg = null;
				for (var t = type; t != null && withArg == null && withoutArg == null; t = t.BaseType) {
					foreach (var m in t.GetMethods(Declared)) {
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						var ps = m.GetParameters();
						if (ps.Length == 0) withoutArg = withoutArg ?? m;
						else if (ps.Length == 1 && hasArg && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
							withArg = withArg ?? m;
					}
				}
				return s_methods[(type, name, argType)] = withArg ?? withoutArg;
			}
		}

		// Calls the method with the argument if it takes one; an exception is logged, as Unity does, not thrown.
		internal static object Invoke(object target, MethodInfo method, object arg) {
			if (method == null) return null;
			try {
				return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}
		// As Invoke, but a method returning IEnumerator on a script runs as a coroutine (IEnumerator Start()).
		internal static void Call(object target, MethodInfo method, object arg) {
			if (Invoke(target, method, arg) is IEnumerator routine && target is MonoBehaviour b) b.StartCoroutine(routine);
		}

		// Sends the message to every component of the object; false if none has such a method.
		internal static bool Send(GameObject go, string name, object arg, bool hasArg) {
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (var c in go.m_components.ToArray()) {
				var m = Find(c.GetType(), name, hasArg, arg);
				if (m == null) continue;
				received = true;
				Call(c, m, arg);
			}
			return received;
		}
	}
}
