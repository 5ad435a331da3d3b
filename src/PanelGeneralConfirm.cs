/*
 * A confirmation panel that shows a message with up to two OK buttons and a cancel, and passes
 * each choice to whoever subscribed to OnOk, OnOk2 or OnCancel. The protected Ok, Ok2 and Cancel
 * handlers all go through callback. When dontHideAutomatically is set, callback runs the handler
 * at once. Otherwise it hides the panel first and runs the handler when PanelHided fires. Setting
 * a button label also deactivates that button's sprite object.
 */
using System;

using UnityEngine;


public class PanelGeneralConfirm : Panel
{
	/// <summary>
	/// Starting each action with an empty delegate lets callback invoke it without a null check,
	/// even when nothing has subscribed.
	/// </summary>
	protected System.Action okAction = delegate() { };
	protected System.Action ok2Action = delegate() { };
	protected System.Action cancelAction = delegate() { };

	// 確認文
	[SerializeField] protected TextMesh m_message;

	// OK
	[SerializeField] protected TextMeshHelper m_okButtonText;
	[SerializeField] protected GameObject m_okButtonSprite;

	// OK2
	[SerializeField] protected TextMeshHelper m_ok2ButtonText;
	[SerializeField] protected GameObject m_ok2ButtonSprite;

	public event Action OnOk
	{
		add
		{
			this.okAction += value;
		}
		remove
		{
			this.okAction -= value;
		}
	}

	public event Action OnOk2
	{
		add
		{
			this.ok2Action += value;
		}
		remove
		{
			this.ok2Action -= value;
		}
	}

	public event Action OnCancel
	{
		add
		{
			this.cancelAction += value;
		}
		remove
		{
			this.cancelAction -= value;
		}
	}

	public bool dontHideAutomatically
	{
		get;
		set;
	}

	//確認文
	public string message
	{
		set {
			this.m_message.SetText(value);
		}
	}
	
	/// <summary>
	/// Clears both labels at startup, so a button shows text only after buttonMessageOk or
	/// buttonMessageOk2 is set.
	/// </summary>
	new public void Awake()
	{
		if( this.m_okButtonText != null )
		{
			this.m_okButtonText.SetText("");
		}

		if( this.m_ok2ButtonText != null )
		{
			this.m_ok2ButtonText.SetText("");
		}
	}

	// OK
	public string buttonMessageOk
	{
		set
		{
			if(this.m_okButtonText != null)
			{
				this.m_okButtonText.SetText(value);
			}
			
			if(this.m_okButtonSprite != null)
			{
				this.m_okButtonSprite.SetActive(false);
			}
		}
	}

	// OK2
	public string buttonMessageOk2
	{
		set
		{
			if(this.m_ok2ButtonText != null)
			{
				this.m_ok2ButtonText.SetText(value);
			}
			
			if(this.m_ok2ButtonSprite != null)
			{
				this.m_ok2ButtonSprite.SetActive(false);
			}
		}
	}

	protected void Ok(){

		this.callback(this.okAction);
	}

	protected void Ok2(){
		
		this.callback(this.ok2Action);
	}

	protected void Cancel(){		
		this.callback(this.cancelAction);
	}
	
	protected void callback(System.Action act){
		if (this.dontHideAutomatically) {
			act();
		}else{
			// Subscribing before calling Hide makes the handler run only after hiding finishes.
			this.PanelHided += delegate() { act(); };
			this.Hide();
		}
	}
}
