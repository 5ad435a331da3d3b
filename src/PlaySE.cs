/*
 * Plays sound effect seName once on Start. It plays at once when delay is about zero, else after
 * delay seconds in the Play coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Models.Defs;
using President;

public class PlaySE : MonoBehaviour {

	[SerializeField]
	float delay;

	[SerializeField]
	string seName = string.Empty;

	void Start() {
		if (Mathf.Approximately(this.delay, 0f)) {
			Singleton<SoundManager>.Instance.PlaySE(this.seName, -1f, 0f, false);
		} else {
			base.StartCoroutine("Play");
		}
	}
	
	IEnumerator Play() {
		yield return new WaitForSeconds(this.delay);
		Singleton<SoundManager>.Instance.PlaySE(this.seName, -1f, 0f, false);
	}

	void OnDestroy(){
		// Stops a delayed play that has not fired yet.
		StopCoroutine("Play");
	}
}
