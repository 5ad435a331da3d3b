/*
 * Scales the sprite uniformly to fit the parent camera's view at depth 99. It uses the smaller of
 * the width and height ratios between the view and the sprite's bounds, so the whole sprite stays
 * visible.
 */
using UnityEngine;
using President;

namespace President{
[ExecuteInEditMode]
public class SplashSprite : MonoBehaviour {


	// Use this for initialization
	protected void OnStart () {

		var camera = GetComponentInParent<Camera>();
		var from = camera.ViewportToWorldPoint(new Vector3(0,0,99));
		var to = camera.ViewportToWorldPoint(new Vector3(1,1,99));
		var required = new Vector3(to.x-from.x,to.y-from.y,1);

		var sprite = GetComponent<tk2dSprite>();
		var spriteDef = sprite.GetCurrentSpriteDef();
		var origSize = spriteDef.boundsData[1];

		var ratio = Mathf.Min(required.x / origSize.x, required.y / origSize.y);
		transform.localScale = Vector3.one * ratio;
	}
}
}
