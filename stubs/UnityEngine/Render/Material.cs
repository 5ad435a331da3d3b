// Stand-in for Unity's Material and Shader: a material keeps its shader and its named properties; shaders
// are looked up by name, and the global values and keywords set on them are kept. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();
		// The renderer this material is an instance copy for, if any.
		internal Renderer m_owner;

		public Material(Shader shader) {
			this.shader = shader;
			name = "";
		}

		// A copy of another material, with its shader and properties.
		public Material(Material source) {
			shader = source.shader;
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		// Takes over the other material's properties, dropping its own.
		public void CopyPropertiesFromMaterial(Material source) {
			m_properties.Clear();
			foreach (var pair in source.m_properties) m_properties[pair.Key] = pair.Value;
		}

		public Shader shader { get; set; }

		public Color color {
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture {
			get { return Get<Texture>("_MainTex", null); }
			set { m_properties["_MainTex"] = value; }
		}

		public Vector2 mainTextureOffset {
			get { return Get("_MainTex_Offset", Vector2.zero); }
			set { m_properties["_MainTex_Offset"] = value; }
		}

		public Vector2 mainTextureScale {
			get { return Get("_MainTex_Scale", Vector2.one); }
			set { m_properties["_MainTex_Scale"] = value; }
		}

		T Get<T>(string propertyName, T fallback) {
			object value;
			return m_properties.TryGetValue(propertyName, out value) && value is T ? (T)value : fallback;
		}

		public void SetFloat(string propertyName, float value) { m_properties[propertyName] = value; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetColor(string propertyName, Color value) { m_properties[propertyName] = value; }
		public Color GetColor(string propertyName) { return Get(propertyName, default(Color)); }
		public void SetVector(string propertyName, Vector4 value) { m_properties[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, default(Vector4)); }
	}

	public class Shader : Object {
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> s_globals = new Dictionary<string, object>();
		static readonly HashSet<string> s_keywords = new HashSet<string>();

		// The one shader of that name, made on first request.
		public static Shader Find(string name) {
			Shader shader;
			if (!s_shaders.TryGetValue(name, out shader)) {
				shader = new Shader();
				shader.name = name;
				s_shaders[name] = shader;
			}
			return shader;
		}

		public static void SetGlobalFloat(string propertyName, float value) { s_globals[propertyName] = value; }
		public static void SetGlobalColor(string propertyName, Color value) { s_globals[propertyName] = value; }

		public static float GetGlobalFloat(string propertyName) {
			object value;
			return s_globals.TryGetValue(propertyName, out value) && value is float ? (float)value : 0f;
		}

		public static Color GetGlobalColor(string propertyName) {
			object value;
			return s_globals.TryGetValue(propertyName, out value) && value is Color ? (Color)value : default(Color);
		}

		public static void EnableKeyword(string keyword) { s_keywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { s_keywords.Remove(keyword); }
		public static bool IsKeywordEnabled(string keyword) { return s_keywords.Contains(keyword); }
	}
}
