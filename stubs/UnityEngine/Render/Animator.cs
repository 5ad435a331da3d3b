// Stand-in for Unity's Animator (Mecanim): it keeps its parameters, layer weights and the state last
// played on each layer, and reports that state. No motion is applied.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Behaviour {
		readonly Dictionary<string, object> m_parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> m_layerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, string> m_states = new Dictionary<int, string>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }

		// The stand-in animator has only the base layer.
		public int layerCount { get { return 1; } }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : null; }

		public void SetLayerWeight(int layerIndex, float weight) { m_layerWeights[layerIndex] = weight; }

		// The base layer always weighs 1, as in Unity.
		public float GetLayerWeight(int layerIndex) {
			float weight;
			if (layerIndex == 0) return 1f;
			return m_layerWeights.TryGetValue(layerIndex, out weight) ? weight : 0f;
		}

		// Makes the named state current on a layer (-1 means the base layer).
		public void Play(string stateName, int layer = -1) {
			m_states[layer < 0 ? 0 : layer] = stateName;
		}

		// There is no blending here: the state becomes current at once, as with Play.
		public void CrossFade(string stateName, float transitionDuration, int layer = -1) {
			Play(stateName, layer);
		}

		// The state last played on the layer; an empty one if none was.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			string state;
			return m_states.TryGetValue(layerIndex, out state) ? new AnimatorStateInfo(GetLayerName(layerIndex), state) : new AnimatorStateInfo();
		}

		T Get<T>(string name) {
			object value;
			return m_parameters.TryGetValue(name, out value) && value is T ? (T)value : default(T);
		}

		public void SetBool(string name, bool value) { m_parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetInteger(string name, int value) { m_parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetFloat(string name, float value) { m_parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }

		// A trigger is a bool that stays set, as no transition consumes it here.
		public void SetTrigger(string name) { m_parameters[name] = true; }
	}

	// What GetCurrentAnimatorStateInfo tells about a state: its name, and its tag, which is always empty here.
	public struct AnimatorStateInfo {
		readonly string m_layer;
		readonly string m_state;

		internal AnimatorStateInfo(string layer, string state) {
			m_layer = layer;
			m_state = state;
		}

		// True for the state's own name or its "Layer.State" path.
		public bool IsName(string name) {
			return m_state != null && (name == m_state || name == m_layer + "." + m_state);
		}

		public bool IsTag(string tag) { return m_state != null && tag == ""; }
	}

	// The controller asset an Animator runs.
	public class RuntimeAnimatorController : Object {
	}
}
