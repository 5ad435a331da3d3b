using System.Collections;
using UnityEngine;
using President;

/// <summary>
/// The trash box on the screen that garbage the player picks up is thrown into. It hides again
/// once nothing is in flight.
/// </summary>
public class TrashBox : MonoBehaviour
{
	[SerializeField] float m_flightTime = 0.6f;
	[SerializeField] Animator m_animator;

	int m_inFlight;

	public void RequestThrowGarbage(ThrowGarbage shot)
	{
		m_inFlight++;
		StartCoroutine(Throw(shot));
	}

	IEnumerator Throw(ThrowGarbage shot)
	{
		if (m_animator != null) m_animator.Play("open");
		iTween.MoveTo(shot.gameObject, iTween.Hash("position", transform.position, "time", m_flightTime, "easetype", iTween.EaseType.easeInQuad));
		iTween.ScaleTo(shot.gameObject, iTween.Hash("scale", Vector3.one * 0.3f, "time", m_flightTime));
		yield return new WaitForSeconds(m_flightTime);

		Destroy(shot.gameObject);
		if (m_animator != null) m_animator.Play("close");

		m_inFlight--;
		if (m_inFlight == 0) {
			yield return new WaitForSeconds(0.5f);
			if (m_inFlight == 0) gameObject.SetActive(false);
		}
	}
}
