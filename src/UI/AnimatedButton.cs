using UnityEngine;

namespace President.UI {
	/// <summary>
	/// Animated button.
	/// </summary>
	public class AnimatedButton : MonoBehaviour {
		/// <summary>
		/// The order.
		/// </summary>
		[SerializeField] int m_order;
		/// <summary>
		/// The m_tag.
		/// </summary>
		[SerializeField] string m_tag;
		
		/// <summary>
		/// Used only for the child named BackgroundA; the main sprite always turns white.
		/// </summary>
		[SerializeField] Color DefaultColor = Color.white;
		
		/// <summary>
		/// Gets the order.
		/// </summary>
		/// <value>The order.</value>
		public int order {
			get { 
				return m_order;
			}
		}
		
		/// <summary>
		/// Gets the tag.
		/// </summary>
		/// <value>The tag.</value>
		public string tag {
			get {
				return m_tag;
			}
		}

		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <value>The parent.</value>
		public AnimatedButtons parent { get; private set; }
		
		/// <summary>
		/// Sets the parent.
		/// </summary>
		/// <param name="parent">Parent.</param>
		public void SetParent(AnimatedButtons parent) {
			this.parent = parent;
		}
		
		/// <summary>
		/// Sets as visible.
		/// </summary>
		public void SetAsVisible() {
			gameObject.SetActive(true);
			// Throws if no tk2dSprite is found in this object or its children.
			GetComponentInChildren<tk2dSprite>().color = Color.white;

			var backA = transform.FindChild("BackgroundA");
			if (backA != null) {
				backA.GetComponent<tk2dSprite>().color = DefaultColor;
			}
			// Requires a Button on this object; a missing one throws.
			GetComponent<Button>().SetEnable(true);
		}
		
		/// <summary>
		/// Sets as invisible.
		/// </summary>
		public void SetAsInvisible() {
			gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Sets as disabled.
		/// </summary>
		public void SetAsDisabled() {
			gameObject.SetActive(true);
			
			// Greys every sprite, including BackgroundA, which SetAsVisible later restores to
			// DefaultColor.
			foreach (var sprite in GetComponentsInChildren<tk2dSprite>()) {
				sprite.color = Color.gray;
			}
			
			GetComponent<Button>().SetEnable(false);
		}
	}
}
