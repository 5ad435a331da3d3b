using UnityEngine;

namespace President
{
	/// <summary>
	/// Drives TargetCamera from a camera animated in a modelling tool: it copies this object's
	/// position and rotation (turned round, as that tool's cameras look down -z) and the field of
	/// view made from the animated focal length.
	/// </summary>
	public class MayaCameraConverter : MonoBehaviour
	{
		public Camera TargetCamera;

		/// <summary>Focal length in millimetres, animated with the camera.</summary>
		public float focalLength = 35f;

		/// <summary>Height of the film the focal length refers to, in millimetres.</summary>
		public float filmHeight = 24f;

		private void LateUpdate()
		{
			if (TargetCamera == null) return;
			TargetCamera.transform.position = transform.position;
			TargetCamera.transform.rotation = transform.rotation * Quaternion.Euler(0f, 180f, 0f);
			if (focalLength > 0f)
			{
				TargetCamera.fieldOfView = 2f * Mathf.Atan(filmHeight / (2f * focalLength)) * Mathf.Rad2Deg;
			}
		}
	}
}
