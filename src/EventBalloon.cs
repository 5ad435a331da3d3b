/*
 * Slides a balloon up into place from m_offsetY below it and back down with iTween, and
 * deactivates it once it is out.
 */
using UnityEngine;

/// <summary>
/// 秘書が話す吹き出し。画面の下から出て、下へ消える
/// </summary>
public class EventBalloon : MonoBehaviour
{
	[SerializeField] GameObject m_root;
	[SerializeField] float m_offsetY = -400f;
	[SerializeField] float m_time = 0.4f;

	/// <summary>
	/// Falls back to this object when no root is assigned.
	/// </summary>
	GameObject root { get { return m_root != null ? m_root : gameObject; } }

	/// <summary>
	/// immediately places the balloon without the slide.
	/// </summary>
	public void FadeInBottom(bool immediately = false)
	{
		var target = root;
		target.SetActive(true);
		// Stops any running slide-out, so its completion cannot deactivate the balloon that is
		// being shown.
		iTween.Stop(target);
		if (immediately) {
			target.transform.localPosition = Vector3.zero;
			return;
		}
		target.transform.localPosition = new Vector3(0f, m_offsetY, 0f);
		// easeOutBack overshoots zero a little before it settles.
		iTween.MoveTo(target, iTween.Hash("position", Vector3.zero, "islocal", true, "time", m_time, "easetype", iTween.EaseType.easeOutBack));
	}

	public void FadeOutBottom()
	{
		var target = root;
		iTween.Stop(target);
		// The completion message goes to this object, which may differ from root, and there it
		// deactivates root.
		iTween.MoveTo(target, iTween.Hash("y", m_offsetY, "islocal", true, "time", m_time, "easetype", iTween.EaseType.easeInBack,
			"oncomplete", "OnFadeOutComplete", "oncompletetarget", gameObject));
	}

	void OnFadeOutComplete()
	{
		root.SetActive(false);
	}
}
