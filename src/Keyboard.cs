using System;
using UnityEngine;

/// <summary>
/// The device keyboard for a text entry button: Open shows it and reports the typed text when
/// it is done or cancelled.
/// </summary>
public class Keyboard : MonoBehaviour
{
	public enum RESULT
	{
		SUCCESS,
		CANCELED,
	}

	[SerializeField]
	private string m_text = string.Empty;
	[SerializeField]
	private bool m_multiline;
	[SerializeField]
	private bool m_secure;

	private TouchScreenKeyboard m_keyboard;
	private Action<RESULT, string> m_callback;

	public void Open(Action<RESULT, string> callback)
	{
		m_callback = callback;
		m_keyboard = TouchScreenKeyboard.Open(m_text, TouchScreenKeyboardType.Default, false, m_multiline, m_secure);
	}

	private void Update()
	{
		if (m_keyboard == null) return;

		if (m_keyboard.done)
		{
			Finish(RESULT.SUCCESS);
		}
		else if (m_keyboard.wasCanceled || !m_keyboard.active)
		{
			Finish(RESULT.CANCELED);
		}
	}

	private void Finish(RESULT result)
	{
		var text = m_keyboard.text ?? string.Empty;
		var callback = m_callback;
		m_keyboard = null;
		m_callback = null;

		if (result == RESULT.SUCCESS) m_text = text;
		if (callback != null) callback(result, text);
	}
}
