using UnityEngine;

/// <summary>
/// A touch target of a Panel. The panel under the touch reports press, move and release; a press
/// released on the button clicks it, which sends Method (with the button) to Receiver.
/// </summary>
public class ButtonBase : MonoBehaviour
{
	[SerializeField]
	private GameObject m_receiver;
	[SerializeField]
	private string m_method;

	/// <summary>
	/// The button clicked last, of all buttons.
	/// </summary>
	public static ButtonBase LastClickButton { get; private set; }

	private bool m_enabled = true;
	private bool m_pressed;

	public GameObject Receiver
	{
		get { return m_receiver; }
		set { m_receiver = value; }
	}

	public string Method
	{
		get { return m_method; }
		set { m_method = value; }
	}

	public bool isEnabled
	{
		get { return m_enabled; }
	}

	public bool isPressed
	{
		get { return m_pressed; }
	}

	public virtual void SetEnable(bool enable)
	{
		m_enabled = enable;
		if (!enable)
		{
			ResetPress();
		}
	}

	public void InjectHandler(GameObject receiver, string method)
	{
		m_receiver = receiver;
		m_method = method;
	}

	public virtual void OnPressed(Vector2 pos)
	{
		m_pressed = true;
	}

	public virtual void OnMove(Vector2 beginPosition, Vector2 position)
	{
	}

	/// <summary>
	/// Ends the press; a press still held clicks the button.
	/// </summary>
	public virtual void OnRelease(Vector2 pos)
	{
		if (!m_pressed) return;
		m_pressed = false;

		if (m_enabled)
		{
			OnClick(gameObject);
		}
	}

	public virtual void OnClick(GameObject sender)
	{
		LastClickButton = this;
		if (m_receiver != null && !string.IsNullOrEmpty(m_method))
		{
			m_receiver.SendMessage(m_method, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Forgets the press without clicking.
	/// </summary>
	public virtual void ResetPress()
	{
		m_pressed = false;
	}
}
