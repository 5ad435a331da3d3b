// Stand-in for Unity's AndroidJavaClass: there is no Java runtime here, so calls do nothing.
namespace UnityEngine {
	public class AndroidJavaClass {
		public AndroidJavaClass(string className) {
		}

		public void CallStatic(string methodName, params object[] args) {
		}
	}
}
