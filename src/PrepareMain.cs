/*
 * Awake creates the Fade prefab from Resources under this object and sets it fully faded out
 * without animation. Start then loads the Main scene additively and asynchronously.
 */
using UnityEngine;

namespace President {
	public class PrepareMain : MonoBehaviour {
		protected void Awake() {
			// プログレスバーを表示したいし、Mainの最初に置けないので
			// こっちで追加する
			
			var fade = ((GameObject)GameObject.Instantiate(Resources.Load("Common/Fade"))).GetComponent<Fade>();
			fade.name = "Fade";
			fade.transform.parent = transform;
			fade.transform.localPosition = Vector3.zero;
			fade.transform.localRotation = Quaternion.identity;
			fade.transform.localScale = Vector3.one;
			
			fade.OutImmediate(false);
		}
		
		protected void Start() {
			Application.LoadLevelAdditiveAsync("Main");
		}
	}
}
