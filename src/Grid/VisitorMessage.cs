using System.Collections;
using UnityEngine;

namespace President.Grid
{
	/// <summary>
	/// A speech bubble over a visitor with its name and a message; it follows the visitor and
	/// closes by itself after a while.
	/// </summary>
	public class VisitorMessage : MonoBehaviour
	{
		[SerializeField] private TextMesh m_name;
		[SerializeField] private TextMesh m_message;
		[SerializeField] private float m_showTime = 4f;
		[SerializeField] private Vector3 m_offset = new Vector3(0f, 60f, -100f);

		private Transform m_target;
		private Coroutine m_close;

		public void ShowMessage(Transform target, string name, string message)
		{
			m_target = target;
			if (m_name != null) m_name.text = name;
			if (m_message != null) m_message.text = message;
			transform.parent = target;
			transform.localPosition = m_offset;
			gameObject.SetActive(true);

			if (m_close != null) StopCoroutine(m_close);
			m_close = StartCoroutine(CloseLater());
		}

		private IEnumerator CloseLater()
		{
			yield return new WaitForSeconds(m_showTime);
			m_close = null;
			gameObject.SetActive(false);
		}

		private void LateUpdate()
		{
			if (m_target == null) Destroy(gameObject);
		}
	}
}
