/*
 * Fades the splash sprites' alpha from 1 to 0 over Duration seconds, hides them, runs a callback,
 * then destroys the splash object. In() wraps the callback form in a coroutine that callers can
 * yield on, and IsCompleteIn turns true when it ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using President;

namespace President{

public class Splash : SingletonBehaviour<Splash>{
	[SerializeField]
	private tk2dBaseSprite[] m_sprites;
	const float Duration = 0.5f;

	bool isCompleteIn = false;
	public bool IsCompleteIn{get{return isCompleteIn;}}

	public void In(Action callback){
		ValueFromTo(1f,0f,callback);
	}

	public YieldInstruction In(){
		isCompleteIn = false;
		return StartCoroutine(_In());
	}

	IEnumerator _In(){
		bool completed = false;
		In(()=>{completed = true;});
		while(!completed) yield return 0;
		isCompleteIn = true;
	}


	void ValueFromTo(float from,float to,Action callback){
		StartCoroutine(_ValueFromTo(from,to,callback));
	}

	IEnumerator _ValueFromTo(float from,float to,Action callback){
		// show
		foreach(var sprite in m_sprites)
			sprite.gameObject.SetActive(true);

		var startAt = Time.time;
		SetAlpha(from);
		while(Time.time - startAt < Duration){
			SetAlpha(Mathf.Lerp(from,to,(Time.time-startAt) / Duration));
			yield return 0;
		}
		// The last Lerp fraction inside the loop is below 1, so the end value is set explicitly
		// here.
		SetAlpha(to);

		// The cast truncates, so a target such as 0.5 also counts as zero and hides the sprites.
		if((int)to == 0){	// out = hide
			foreach(var sprite in m_sprites)
				sprite.gameObject.SetActive(false);
		}

		callback();
		// Destroying the object after the callback means each splash fades only once.
		Destroy(gameObject);
	}

	void SetAlpha(float alpha){
		foreach(var sprite in m_sprites){
			var color = sprite.color;
			sprite.color = new Color(color.r,color.g,color.b,alpha);
		}
	}
}

}
