using UnityEngine;

/// <summary>
/// The buttons shown while a building is placed or moved: accept and cancel always, rotation,
/// storage, stop and complete-now when asked. They frame in from below; tempHide and restore hide
/// and bring back the group around other UI.
/// </summary>
public class ConstructButtons : MonoBehaviour
{
	public Button Attept;
	public Button Cancel;
	public Button Rotation;
	public Button Storage;
	public Button Stop;
	public Button CompleteNow;

	[SerializeField]
	private tk2dTextMesh m_remain;
	[SerializeField]
	private Vector3 m_frameOffset = new Vector3(0f, -200f, 0f);
	[SerializeField]
	private float m_frameTime = 0.3f;

	private bool m_showing;
	private bool m_tempHidden;
	private bool m_frameInRequested;
	private Vector3 m_position;
	private bool m_positionKept;

	public void Show(bool rotation, bool storage, bool stop, bool completeNow, int remain = int.MaxValue)
	{
		KeepPosition();
		m_showing = true;

		Rotation.gameObject.SetActive(rotation);
		if (Storage != null) Storage.gameObject.SetActive(storage);
		if (Stop != null) Stop.gameObject.SetActive(stop);
		if (CompleteNow != null) CompleteNow.gameObject.SetActive(completeNow);

		if (m_remain != null)
		{
			m_remain.gameObject.SetActive(remain != int.MaxValue);
			if (remain != int.MaxValue) m_remain.SetText(remain.ToString());
		}

		if (!m_tempHidden)
		{
			gameObject.SetActive(true);
		}

		if (m_frameInRequested)
		{
			m_frameInRequested = false;
			FrameIn();
		}
	}

	public void Hide()
	{
		m_showing = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Frames in at the next Show.
	/// </summary>
	public void RequestFrameIn()
	{
		m_frameInRequested = true;
	}

	/// <summary>
	/// Slides the group in from below its place.
	/// </summary>
	public void FrameIn()
	{
		KeepPosition();
		if (!gameObject.activeInHierarchy) return;

		transform.localPosition = m_position + m_frameOffset;
		iTween.MoveTo(gameObject, iTween.Hash("position", m_position, "time", m_frameTime, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
	}

	public void tempHide()
	{
		m_tempHidden = true;
		gameObject.SetActive(false);
	}

	public void restore()
	{
		m_tempHidden = false;
		gameObject.SetActive(m_showing);
	}

	private void KeepPosition()
	{
		if (m_positionKept) return;
		m_positionKept = true;
		m_position = transform.localPosition;
	}
}
