/*
 * Destroys its game object Seconds after Start, then runs onDestroy once.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	public float Seconds;

	public System.Action onDestroy;

	void Start () {
		Destroy(gameObject,Seconds);
	}

	void OnDestroy(){
		if(onDestroy != null){
			onDestroy();
			onDestroy = null;
		}
	}
}
