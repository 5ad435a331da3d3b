// Stand-ins for the Facebook SDK's backend types: the backend interface, the Android backend component,
// the factory that hosts backend components, and the Graph API request method.
using UnityEngine;

namespace Facebook {
	public interface IFacebook {
	}

	public class AndroidFacebook : MonoBehaviour, IFacebook {
	}

	public enum HttpMethod { GET, POST, DELETE }

	public static class FBComponentFactory {
		static GameObject s_host;

		// The component of type T on a shared object that survives scene loads, added on first use.
		public static T GetComponent<T>() where T : MonoBehaviour {
			if (s_host == null) {
				s_host = new GameObject("FacebookStandIn");
				Object.DontDestroyOnLoad(s_host);
			}
			var component = s_host.GetComponent<T>();
			return component != null ? component : s_host.AddComponent<T>();
		}
	}
}
