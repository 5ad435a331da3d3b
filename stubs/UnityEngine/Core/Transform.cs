// Stand-in for Unity's Transform: local position, rotation and scale, the parent/child hierarchy and the
// world values composed through the parents.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;
		Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

		public Vector3 position {
			get { return m_parent == null ? m_localPosition : m_parent.localToWorldMatrix.MultiplyPoint3x4(m_localPosition); }
			set { m_localPosition = m_parent == null ? value : m_parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation {
			get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
			set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		// The world scale, ignoring the skew that rotated parents with uneven scale would add.
		public Vector3 lossyScale { get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); } }

		public Matrix4x4 localToWorldMatrix {
			get {
				var local = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
				return m_parent == null ? local : m_parent.localToWorldMatrix * local;
			}
		}
		// Built from the inverse of each local step: scale, rotation, then translation undone, from the root down.
		public Matrix4x4 worldToLocalMatrix {
			get {
				var s = m_localScale;
				var inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f / s.x, 1f / s.y, 1f / s.z))
					* Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_localRotation), Vector3.one)
					* Matrix4x4.TRS(-m_localPosition, Quaternion.identity, Vector3.one);
				return m_parent == null ? inverse : inverse * m_parent.worldToLocalMatrix;
			}
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		// Moves by the offset, given in world axes or (Space.Self) in this object's rotated axes.
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) {
			Translate(new Vector3(x, y, z), relativeTo);
		}
		public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(eulerAngles), relativeTo); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) {
			Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
		}
		void Turn(Quaternion q, Space relativeTo) {
			if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
			else rotation = q * rotation;
		}

		// Setting parent keeps the world position, rotation and scale, as SetParent(parent) does.
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays) {
			if (ReferenceEquals(parent, m_parent)) return;
			// Unity keeps the hierarchy free of cycles: no transform becomes a child of itself or of its children.
			for (var t = parent; (object)t != null; t = t.m_parent) if (ReferenceEquals(t, this)) return;
			var worldPosition = position;
			var worldRotation = rotation;
			var worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			DetachFromParent();
			m_parent = parent;
			if ((object)parent != null) parent.m_children.Add(this);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				var ps = (object)parent == null ? Vector3.one : parent.lossyScale;
				m_localScale = new Vector3(worldScale.x / ps.x, worldScale.y / ps.y, worldScale.z / ps.z);
			}
			if (wasActive != gameObject.activeInHierarchy) EngineLoop.Propagate(gameObject, !wasActive);
		}
		internal void DetachFromParent() {
			if ((object)m_parent != null) m_parent.m_children.Remove(this);
			m_parent = null;
		}
		// Links a freshly cloned child under this one without moving or notifying anything.
		internal void Adopt(Transform child) {
			child.m_parent = this;
			m_children.Add(child);
		}

		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		// Finds a child by name, or a descendant by a path such as "a/b"; inactive children count too. A
		// placeholder (see Placeholder) asked for a child it lacks gets a blank one.
		public Transform Find(string name) {
			var current = this;
			foreach (var part in name.Split('/')) {
				if (part.Length == 0) continue;
				var next = current.m_children.FirstOrDefault(c => c.name == part);
				if (next == null && current.gameObject.m_blank) next = Placeholder.Child(current.gameObject, part).transform;
				if (next == null) return null;
				current = next;
			}
			return current;
		}
		public Transform FindChild(string name) { return Find(name); }
		public bool IsChildOf(Transform parent) {
			for (var t = this; t != null; t = t.m_parent) if (t == parent) return true;
			return false;
		}
		public Vector3 TransformPoint(Vector3 position) { return localToWorldMatrix.MultiplyPoint3x4(position); }
		public Vector3 InverseTransformPoint(Vector3 position) { return worldToLocalMatrix.MultiplyPoint3x4(position); }
		// Enumerates the children as they are now, so the loop may reparent or destroy them.
		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
	}
}
