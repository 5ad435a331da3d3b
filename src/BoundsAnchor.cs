/*
 * Keeps this object at a chosen anchor point of the target's renderer bounds plus an offset, in
 * edit mode as well as play mode. Awake disables the component when the target or its renderer is
 * missing. LateUpdate then repositions it either every frame or only when the bounds have changed
 * since the last placement.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoundsAnchor : MonoBehaviour
{
	[SerializeField]
	private TextAnchor anchor = TextAnchor.UpperLeft;
	
	[SerializeField]
	private GameObject target;

	[SerializeField]
	private Vector3 offset;
	
	[SerializeField]
	private bool updateEveryFrame = false;

	private Renderer targetRenderer;
	
	/// <summary>
	/// Bounds used for the last placement; compared each frame to skip unchanged work.
	/// </summary>
	Bounds beforeBounds;

	void Awake()
	{
		Init ();

	}
	
	private void Init()
	{
		if (null == target) {
			enabled = false;
			return;
		}
		
		targetRenderer = target.renderer;

		if (null == targetRenderer) {
			enabled = false;
			return;	
		} else {
			enabled = true;
		}

		Reposition (true);

	}
	
	private void LateUpdate()
	{
		if (true == updateEveryFrame) {
			Reposition (true);
		} else {
			Reposition ();
		}
		
	}
	
	private void Reposition(bool force = false)
	{
		Bounds b = target.renderer.bounds;

		// Without force, nothing moves while the bounds equal those of the last placement.
		if (false == force && b == beforeBounds) {
			return;
		}
		
		beforeBounds = b;

		// Offsets are half the bounds size from the centre, e.g. size (200, 100) with UpperLeft
		// gives (-100, 50).
		Vector2 v = b.size;

		float tempX = 0;
		float tempY = 0;

		switch (anchor) {
		case TextAnchor.UpperLeft:
			tempX = - v.x * 0.5f;
			tempY = v.y * 0.5f;
			break;

		case TextAnchor.UpperCenter:
			tempY = v.y * 0.5f;
			break;

		case TextAnchor.UpperRight:
			tempX = v.x * 0.5f;
			tempY = v.y * 0.5f;
			break;

		case TextAnchor.MiddleLeft:
			tempX = - v.x * 0.5f;
			break;

		case TextAnchor.MiddleCenter:
			// get nothing.
			break;

		case TextAnchor.MiddleRight:
			tempX = v.x * 0.5f;
			break;

		case TextAnchor.LowerLeft:
			tempX = - v.x * 0.5f;
			tempY = - v.y * 0.5f;
			break;

		case TextAnchor.LowerCenter:
			tempY = - v.y * 0.5f;
			break;

		case TextAnchor.LowerRight:
			tempX = v.x * 0.5f;
			tempY = - v.y * 0.5f;
			break;
		}
		
		// Sets the world position, so the offset is applied in world space.
		transform.position = b.center + new Vector3(tempX, tempY, 0) + offset;
	}
}
