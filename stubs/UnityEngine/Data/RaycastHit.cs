// Stand-in for Unity's RaycastHit: what a ray cast hit, filled in by Physics.
namespace UnityEngine {
	public struct RaycastHit {
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
	}
}
