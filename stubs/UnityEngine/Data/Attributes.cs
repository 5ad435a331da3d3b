// Stand-ins for the engine's inspector and component attributes: markers with no effect outside the editor,
// allowed on any target.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	public sealed class SerializeField : Attribute {
	}

	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	public sealed class HideInInspector : Attribute {
	}

	// The component types that must sit on the same GameObject.
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public Type m_Type1;
		public Type m_Type2;

		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
			m_Type2 = requiredComponent3;
		}
	}

	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	public sealed class ExecuteInEditMode : Attribute {
	}

	// An editor menu entry that calls the method.
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute {
		public readonly string menuItem;

		public ContextMenu(string itemName) { menuItem = itemName; }
	}

	// The slider range shown for a number field.
	[AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}
