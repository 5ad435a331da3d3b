// Stand-in for Unity's Camera: it keeps its settings and does the real projection maths (orthographic and
// perspective, or a projection matrix set on it) between world, viewport and screen space, from its
// transform and the screen or target texture size. Nothing is drawn.
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		float m_aspect = -1f;
		Matrix4x4? m_projection;

		// The first enabled camera, on an active object, tagged "MainCamera"; null if there is none.
		public static Camera main {
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		// The camera that is rendering right now; the stand-in never renders, so it is null.
		public static Camera current { get { return null; } }

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }

		// The viewport rect, in parts of the screen.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		// The viewport rect in pixels of the screen, or of the target texture when there is one.
		Rect pixelRect {
			get {
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				var r = rect;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }

		// Width over height of the pixel rect, unless an aspect has been set.
		public float aspect {
			get { return m_aspect > 0f ? m_aspect : pixelRect.width / pixelRect.height; }
			set { m_aspect = value; }
		}

		// The projection made from the settings (OpenGL convention, as Unity reports it), unless one has been set.
		public Matrix4x4 projectionMatrix {
			get {
				if (m_projection.HasValue) return m_projection.Value;
				float n = nearClipPlane, f = farClipPlane;
				var m = new Matrix4x4();
				if (orthographic) {
					m.m00 = 1f / (orthographicSize * aspect);
					m.m11 = 1f / orthographicSize;
					m.m22 = -2f / (f - n);
					m.m23 = -(f + n) / (f - n);
					m.m33 = 1f;
				} else {
					float cot = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
					m.m00 = cot / aspect;
					m.m11 = cot;
					m.m22 = (f + n) / (n - f);
					m.m23 = 2f * f * n / (n - f);
					m.m32 = -1f;
				}
				return m;
			}
			set { m_projection = value; }
		}

		// World to camera space: the camera's position and rotation undone, with z turned to point backwards.
		public Matrix4x4 worldToCameraMatrix {
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}

		// x and y from 0 to 1 across the viewport; z is the distance in world units in front of the camera.
		Vector3 WorldToViewportPoint(Vector3 position) {
			var view = worldToCameraMatrix.MultiplyPoint3x4(position);
			var clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
			return new Vector3((clip.x / clip.w + 1f) * 0.5f, (clip.y / clip.w + 1f) * 0.5f, -view.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			// The points on the near and far planes under (x, y), in camera space, then the one at depth z.
			var inverse = projectionMatrix.inverse;
			float x = position.x * 2f - 1f, y = position.y * 2f - 1f;
			var a = Unproject(inverse, new Vector4(x, y, -1f, 1f));
			var b = Unproject(inverse, new Vector4(x, y, 1f, 1f));
			var view = Vector3.LerpUnclamped(a, b, (-position.z - a.z) / (b.z - a.z));
			return worldToCameraMatrix.inverse.MultiplyPoint3x4(view);
		}

		static Vector3 Unproject(Matrix4x4 inverse, Vector4 ndc) {
			var v = inverse * ndc;
			return new Vector3(v.x / v.w, v.y / v.w, v.z / v.w);
		}

		Vector3 ViewportToScreenPoint(Vector3 position) {
			var r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		Vector3 ScreenToViewportPoint(Vector3 position) {
			var r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		// Draws nothing here.
		public void Render() { }
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		// The ray from the near plane through the screen point, away from the camera.
		public Ray ScreenPointToRay(Vector3 position) {
			var near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			var further = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(near, further - near);
		}
	}
}
