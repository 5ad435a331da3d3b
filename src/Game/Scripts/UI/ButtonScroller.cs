/*
 * Adds left and right buttons to a scroller; each press sets the scroll speed, and each frame
 * shows a button only while there is room to move that way.
 */
using UnityEngine;

namespace Game.Scripts.UI {
	public class ButtonScroller : Scroller {
		[SerializeField]
		
		protected Button m_leftScrollButton;

		[SerializeField]
		protected Button m_rightScrollButton;

		[SerializeField]
		protected float m_buttonScrollSpeed = 60f;
		
		protected override void Start()
		{
			base.Start();
			// Handlers are linked by method name, so renaming ScrollLeft or ScrollRight breaks the
			// buttons.
			m_leftScrollButton.InjectHandler(base.gameObject, "ScrollLeft");
			m_rightScrollButton.InjectHandler(base.gameObject, "ScrollRight");
		}

		protected override void Update()
		{
			base.Update();
			Vector3 localPosition = ScrollTarget.transform.localPosition;
			// Left shows while x is below m_max and right while x is above m_min, so each button
			// hides at its own limit.
			m_leftScrollButton.gameObject.SetActive(localPosition.x < m_max);
			m_rightScrollButton.gameObject.SetActive(localPosition.x > m_min);
		}

		protected void ScrollLeft()
		{
			m_speed = 0f - m_buttonScrollSpeed;
		}

		protected void ScrollRight()
		{
			m_speed = m_buttonScrollSpeed;
		}
	}
}
