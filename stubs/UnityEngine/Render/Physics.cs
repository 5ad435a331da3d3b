// Stand-in for Unity's colliders, Rigidbody and Physics.Raycast: box colliders keep their center and size, and a ray
// cast really meets the enabled box colliders of the active objects, in world space.
namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;

		// Where the ray first enters this collider, as a distance along the ray; false if it does not.
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) {
			distance = 0f;
			normal = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		// Slab test in the collider's own space; a ray starting inside the box does not hit it, as in Unity.
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal) {
			distance = 0f;
			normal = Vector3.zero;
			var toLocal = transform.worldToLocalMatrix;
			var origin = toLocal.MultiplyPoint3x4(ray.origin) - center;
			// Not normalized, so that a parameter along it stays a world distance.
			var direction = toLocal.MultiplyVector(ray.direction);
			var half = size * 0.5f;
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int enterAxis = -1;
			for (int axis = 0; axis < 3; axis++) {
				float o = origin[axis], d = direction[axis], h = Mathf.Abs(half[axis]);
				if (Mathf.Abs(d) < 1e-12f) {
					if (o < -h || o > h) return false;
					continue;
				}
				float t1 = (-h - o) / d, t2 = (h - o) / d;
				if (t1 > t2) {
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				if (t1 > enter) {
					enter = t1;
					enterAxis = axis;
				}
				if (t2 < exit) exit = t2;
			}
			if (enterAxis < 0 || enter > exit || enter < 0f) return false;
			var localNormal = Vector3.zero;
			localNormal[enterAxis] = direction[enterAxis] > 0f ? -1f : 1f;
			normal = (transform.rotation * localNormal).normalized;
			distance = enter;
			return true;
		}
	}

	public static class Physics {
		// The nearest enabled collider of an active object that the ray meets, skipping the "Ignore Raycast" layer.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (var collider in Object.FindObjectsOfType<Collider>()) {
				float distance;
				Vector3 normal;
				if (!collider.enabled || collider.gameObject.layer == 2) continue;
				if (!collider.Intersect(ray, out distance, out normal)) continue;
				if (hit && distance >= hitInfo.distance) continue;
				hit = true;
				hitInfo = new RaycastHit { collider = collider, point = ray.GetPoint(distance), normal = normal, distance = distance };
			}
			return hit;
		}
	}

	// There is no physics simulation, so forces move nothing.
	public class Rigidbody : Component {
		public void AddRelativeForce(Vector3 force) {
		}
	}
}
