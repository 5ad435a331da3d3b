/*
 * Rank-up panel with a blinking sprite.
 */
using UnityEngine;
using President.Views;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelRankUp : Panel {

	[SerializeField]
	private tk2dSprite blink;

	protected void Awake()
	{
		// Fades the sprite's colour to white at alpha 0 over 1 s, then back, forever via
		// ping-pong.
		iTween.ColorTo(blink.gameObject, iTween.Hash(
			"color" , new Color(1f,1f,1f,0f),
			"time" , 1f,
			"easetype" , iTween.EaseType.easeInOutQuad,
			"looptype" , iTween.LoopType.pingPong
			));
	}
}
