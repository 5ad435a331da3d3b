// Part of the engine stand-in (not Unity API): blank objects in place of what the editor would have made and
// wired. No prefab ships, so a prefab the game loads is a blank GameObject (outside the scene) carrying the
// component asked for; a null serialized reference of a scene or prefab script gets a blank object of its
// type, and a blank script its own parts, as children of its object named after its references, all the way
// down (not through a script of a type it stands within). The blank GameObjects are assets: their scripts
// never wake, the finders skip them, and Instantiate makes live copies. A placeholder (or a copy) asked
// by GetComponent for a component it lacks (or by Transform.Find for a child) gets one, as the prefab the game
// loads would have carried it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal static class Placeholder {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// A blank asset of the type: a prefab GameObject (carrying the component, for a component type) or an
		// empty engine object; null for a type that cannot be made blank (abstract, or no usable constructor).
		internal static Object Blank(Type type, string name) {
			// A prefab loaded as an abstract script class carries one of its classes: the one named after it, else the
			// generic one the others extend (a "ReviewPanel" loaded as a Panel is a BasicPanel).
			if (type.IsAbstract && typeof(Component).IsAssignableFrom(type)) type = Concrete(type, name) ?? Generic(type);
			if (type == null || type.IsAbstract) return null;
			var blank = Make(type, name);
			if (blank is MonoBehaviour b) FillReferences(b);
			return blank;
		}

		// A GameObject kept out of the scene, as a prefab asset is.
		internal static GameObject Prefab(string name) {
			return new GameObject(name) { m_asset = true, m_blank = true };
		}

		// A placeholder asked for a child it lacks gets a blank one of that name.
		internal static GameObject Child(GameObject blank, string name) {
			var child = new GameObject(name) { m_blank = true };
			child.transform.SetParent(blank.transform, false);
			return child;
		}

		// Where the code asks a part for an abstract script, the editor put one of its classes there: the one the
		// part is named after (a part "listPanel" asked for a BattleMiniPanel carries a BattleList), or the only one.
		static Type Concrete(Type type, string name) {
			var classes = type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).ToList();
			if (classes.Count == 1) return classes[0];
			var words = System.Text.RegularExpressions.Regex.Matches(type.Name, "[A-Z][a-z0-9]*").Select(m => m.Value);
			var key = words.Aggregate(name ?? "", (n, word) => n.Replace(word, "", StringComparison.OrdinalIgnoreCase));
			var named = key.Length == 0 ? null : classes.Where(t => t.Name.EndsWith(key, StringComparison.OrdinalIgnoreCase)).ToList();
			return named != null && named.Count == 1 ? named[0] : null;
		}

		// The class directly below an abstract one that most of its other classes extend; null when none is extended.
		static Type Generic(Type type) {
			var all = type.Assembly.GetTypes().Where(t => !t.IsAbstract && type.IsAssignableFrom(t)).ToList();
			return all.Where(t => t.BaseType == type).Select(t => new { t, count = all.Count(x => x != t && t.IsAssignableFrom(x)) })
				.Where(x => x.count > 0).OrderByDescending(x => x.count).Select(x => x.t).FirstOrDefault();
		}

		// Where the code loads a prefab as a script class, the editor may have put a subclass of it there: the one
		// named after the prefab (a "RectStoreSelectPanel" loaded as a BasicPanel carries a PanelRectStoreSelect).
		static Type Named(Type type, string name) {
			if (!typeof(MonoBehaviour).IsAssignableFrom(type) || type.IsAbstract || type.Assembly == typeof(Object).Assembly) return null;
			var words = System.Text.RegularExpressions.Regex.Matches(type.Name, "[A-Z][a-z0-9]*").Select(m => m.Value);
			var key = words.Aggregate(name ?? "", (n, word) => n.Replace(word, "", StringComparison.OrdinalIgnoreCase));
			if (key.Length == 0) return null;
			var named = type.Assembly.GetTypes().Where(t => !t.IsAbstract && t != type && type.IsAssignableFrom(t) && t.Name.EndsWith(key, StringComparison.OrdinalIgnoreCase)).ToList();
			return named.Count == 1 ? named[0] : null;
		}

		// A placeholder asked for a component it lacks gets a blank one (one the editor would have put there);
		// null for an interface or abstract type.
		internal static Component Supply(GameObject blank, Type type) {
			if (type.IsAbstract && typeof(Component).IsAssignableFrom(type)) type = Concrete(type, blank.name);
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
			var component = Assets(blank.AddComponent(type));
			if (component is MonoBehaviour b) FillReferences(b);
			return component;
		}

		// A blank engine component gets the assets the editor gives a new one: a text mesh its font, a
		// renderer its material, an animation its clip.
		internal static Component Assets(Component component) {
			if (component is TextMesh text && text.font == null) text.font = new Font { name = "Arial" };
			if (component is Renderer renderer && renderer.sharedMaterial == null) renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			if (component is Animation animation && animation.clip == null) animation.clip = new AnimationClip { name = component.gameObject.name };
			return component;
		}

		// Fills each null public or [SerializeField] field (of a script, or of a loaded ScriptableObject) of a
		// UnityEngine.Object type with a blank object of its type: a GameObject or a component is a blank prefab,
		// kept out of the scene as a referenced asset is; a blank script gets its own parts. A null serialized array,
		// list or [Serializable] class gets an empty one, as Unity's serializer does, and the fields of the
		// [Serializable] classes the script holds are part of it, so they are filled too.
		internal static void FillReferences(Object script) {
			if (script.GetType().Assembly == typeof(Object).Assembly) return;
			Fill(script, script.GetType(), 0, new HashSet<Type> { script.GetType() }, null);
		}

		// within: the types of the scripts being filled; owner: the blank object of a blank script, which holds its parts.
		static void Fill(object target, Type type, int depth, HashSet<Type> within, GameObject owner) {
			for (; type != null && type != typeof(object) && type != typeof(MonoBehaviour) && type != typeof(ScriptableObject); type = type.BaseType) {
				foreach (var field in type.GetFields(Declared)) {
					if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
					var fieldType = field.FieldType;
					if (fieldType.ContainsGenericParameters) continue;
					if (!typeof(Object).IsAssignableFrom(fieldType)) {
						var value = field.GetValue(target);
						if (value == null) field.SetValue(target, value = Empty(fieldType));
						// The editor wired each slot of an array of engine objects that the script sizes itself.
						if (value is Object[] slots && !fieldType.GetElementType().IsAbstract)
							for (var i = 0; i < slots.Length; i++) if (slots[i] == null) slots[i] = Make(fieldType.GetElementType(), field.Name + i, owner);
						// Unity serializes nested classes a few levels deep, not through cycles.
						if (value != null && depth < 7 && IsSerializableClass(value.GetType())) Fill(value, value.GetType(), depth + 1, within, owner);
						continue;
					}
					if (fieldType.IsAbstract || field.GetValue(target) as Object != null) continue;
					var blank = Make(fieldType, field.Name, owner);
					if (blank != null) field.SetValue(target, blank);
					// The editor wired the blank part's own parts too.
					if (blank is MonoBehaviour part && part.GetType().Assembly != typeof(Object).Assembly && within.Add(part.GetType())) {
						Fill(part, part.GetType(), 0, within, part.gameObject);
						within.Remove(part.GetType());
					}
				}
			}
		}

		static bool IsSerializableClass(Type type) {
			return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
		}

		// An empty array or list, or a [Serializable] class made by its constructor; null for any other type.
		static object Empty(Type type) {
			if (type.IsArray) return type.GetArrayRank() == 1 ? Array.CreateInstance(type.GetElementType(), 0) : null;
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)) return Activator.CreateInstance(type);
			if (IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(type);
			return null;
		}

		// A blank object of the type, with its references left null; a GameObject or component is a child of the
		// owner where one is given.
		static Object Make(Type type, string name, GameObject owner = null) {
			if (type == typeof(Object) || type == typeof(GameObject)) return owner == null ? Prefab(name) : Child(owner, name);
			if (typeof(Component).IsAssignableFrom(type)) {
				var prefab = owner == null ? Prefab(name) : Child(owner, name);
				return type == typeof(Transform) ? prefab.transform : Assets(prefab.AddComponent(Named(type, name) ?? type));
			}
			var instance = Create(type);
			if (instance != null) instance.name = name;
			return instance;
		}

		// An engine object through its constructor without arguments, else one taking only references (given null).
		static Object Create(Type type) {
			if (type.IsAbstract) return null;
			// Textures are made at a size: a blank one is as small as Unity's own blank texture.
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2);
			if (type == typeof(RenderTexture)) return new RenderTexture(2, 2, 0);
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				return (Object)typeof(ScriptableObject).GetMethod("CreateInstance", Type.EmptyTypes).MakeGenericMethod(type).Invoke(null, null);
			}
			var constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			var empty = constructors.FirstOrDefault(c => c.GetParameters().Length == 0);
			if (empty != null) return (Object)empty.Invoke(null);
			var byReference = constructors.FirstOrDefault(c => c.GetParameters().All(p => !p.ParameterType.IsValueType));
			if (byReference != null) return (Object)byReference.Invoke(new object[byReference.GetParameters().Length]);
			return null;
		}
	}
}
