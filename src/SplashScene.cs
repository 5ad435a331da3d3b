/*
 * Loads the main scene after enlarging the orthographic camera size so a 1334:750 splash fits
 * narrower screens.
 */
using UnityEngine;
using System.Collections;
using President;

namespace President{

public class SplashScene : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Resize();
	}
	
	IEnumerator Start () {
		Resize();
		yield return 0;
		Resize();
		Application.LoadLevel("main");
	}

	static readonly float splashRatio = 1334f/750f;

	float screenRatio{get{return camera.aspect;}}

	static readonly float baseSize = 10f;

	void Resize(){
		if(splashRatio > screenRatio){
			// At aspect 1.5: 10*1.7787/1.5*0.5 gives about 5.93.
			camera.orthographicSize = (baseSize*splashRatio/screenRatio)*0.5f;
		}
	}
}
}
