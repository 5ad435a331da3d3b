/*
 * Copies the assigned parent camera's culling mask, clip planes, field of view, projection and
 * orthographic settings onto this object's camera every frame, so both cameras render with the
 * same projection.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class ChildCamera : MonoBehaviour
{
	[SerializeField]
	private Camera parentCamera;

	/// <summary>
	/// LateUpdate runs after every Update, so changes made to the parent camera earlier in the same
	/// frame are already picked up.
	/// </summary>
	private void LateUpdate()
	{
		// With no parent assigned, the camera keeps its own settings.
		if (this.parentCamera == null)
		{
			return;
		}
		base.camera.cullingMask = this.parentCamera.cullingMask;
		base.camera.nearClipPlane = this.parentCamera.nearClipPlane;
		base.camera.farClipPlane = this.parentCamera.farClipPlane;
		base.camera.fieldOfView = this.parentCamera.fieldOfView;
		base.camera.projectionMatrix = this.parentCamera.projectionMatrix;
		base.camera.orthographic = this.parentCamera.orthographic;
		base.camera.orthographicSize = this.parentCamera.orthographicSize;
	}
}
