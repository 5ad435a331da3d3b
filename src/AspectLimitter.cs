/*
 * Letterboxes the camera so the view never gets wider than the base aspect ratio, recomputing only
 * when the screen's aspect changes.
 */
using UnityEngine;
using System.Collections;

public class AspectLimitter : MonoBehaviour
{
	[SerializeField] private float baseWidth = 640f;
	[SerializeField] private float baseHeight = 480f;
	private tk2dCamera tk2d;
	private float checkedDispAspect = 0f;

	private void Awake ()
	{
		this.tk2d = GetComponent<tk2dCamera>();
	}

	void Update ()
	{
		LimitAspect();
	}

	private IEnumerator RegularlyCheck(float time)
	{
		while(true)
		{
			yield return new WaitForSeconds(time);
			LimitAspect();
		}
	}

	public float GetBaseAspect()
	{
		return baseWidth/baseHeight;
	}

	private void LimitAspect()
	{
		float aspect = GetBaseAspect();

		float dispAspect = (float)Screen.width / (float)Screen.height;
		if(!Mathf.Approximately(checkedDispAspect, dispAspect))
		{
			// Height shrinks when the display is narrower than the base: a 480x480 screen against
			// 640x480 gives 1/1.333 = 0.75, centred with 0.125 margins top and bottom; wider
			// displays keep 1.
			float height = Mathf.Min(1f, dispAspect / aspect);
			float width = 1f;

			if (this.tk2d != null)
			{
				// The tk2d camera needs both its settings rect and its live screen camera rect
				// updated.
				this.tk2d.CameraSettings.rect = new Rect((1f-width)*0.5f, (1f-height)*0.5f, width, height);
				this.tk2d.ScreenCamera.rect = this.tk2d.CameraSettings.rect;
				this.tk2d.forceResolutionInEditor = false;
			}
			else if(this.camera != null)
			{
				this.camera.rect = new Rect((1f-width)*0.5f, (1f-height)*0.5f, width, height);
			}

			checkedDispAspect = dispAspect;
		}
	}
}
