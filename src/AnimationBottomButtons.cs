/*
 * Slides a row of bottom buttons between startY and endY with a staggered, curve-driven tween, and
 * fades the buttons and their labels in or out. Show and Hide each act only when the Showing flag
 * changes. Each starts an iTween value tween that calls SetAnimation or SetBackAnimation by name
 * every frame, plus a second tween that drives alpha through SetAnimationColor. Button enable
 * state is applied once, inside Show.
 */
using UnityEngine;
using President.Grid;
using President.Models;
using President.App;
using System;

public class AnimationBottomButtons : MonoBehaviour
{
	public GameObject[] Buttons;
	public GameObject[] Texts;
	public float delay;
	public float showTime;
	public float startY;
	public float endY;
	public bool Showing;
	public AnimationCurve curve;
	public AnimationCurve curveback;
	
	public GameObject MoveButton;
	public GameObject BuyoutButton;
	
	public bool isBuyout = false;
	
	public void Show()
	{
		if (Showing == false)
		{
			Showing = true;
			SetButtonState();
			// The tween runs from 0 to showTime + delay*N, and SetAnimation subtracts delay for
			// each button. With showTime 0.5, delay 0.1 and three buttons, a value of 0.3 gives
			// curve inputs 0.6, 0.4 and 0.2.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", showTime + delay * Buttons.Length, "onupdate", "SetAnimation", "time", showTime+(delay*Buttons.Length)));
			// By operator precedence only the stagger term is halved, so the fade lasts showTime +
			// delay*N/2, which is 0.65 s in the example above.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", new Color(1,1,1,0), "to", new Color(1,1,1,1), "onupdate", "SetAnimationColor", "time", showTime+(delay*Buttons.Length)/2));
			foreach (var text in Texts)
			{
                // Labels are set only on the hidden-to-shown transition, so a repeated Show keeps
                // the earlier building name.
                text.GetComponent<TextMesh>().text = GridInput.Instance.selectedBuilding.buildingModel.name;
			}
		}
	}

	public void Hide(Action callback = null)
	{
		if (callback == null)
		{
			// A no-op replaces a null callback so that both branches can invoke it
			// unconditionally.
			callback = () => { };
		}

		if (Showing == true)
		{
			Showing = false;
			iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 1, "onupdate", "SetBackAnimation", "time", showTime + delay * Buttons.Length));
			iTween.ValueTo(this.gameObject, iTween.Hash("from", Color.white, "to", new Color (1,1,1,0), "onupdate", "SetAnimationColor", "time", showTime + (delay * Buttons.Length) / 2));
			
            Debug.Log("Hide Button");

			UnityUtils.InvokeAfterSeconds(this, showTime, callback);
		}
		else
		{
			callback();
		}
	}
	
	private void SetAnimation(float value)
	{
		foreach (var obj in Buttons)
		{			
			float time = curve.Evaluate(Mathf.Max(0, value) / showTime);
			float y = startY + ((endY - startY) * time);
			
			obj.transform.SetLocalY(y);
			value -= delay;
		}	
	}
	
	private void SetBackAnimation(float value)
	{
		// Walks the buttons in reverse, so the last button leaves first and the first button is
		// delayed most.
		for (int i = Buttons.Length - 1; i >= 0; i--)
		{
			GameObject obj = Buttons [i];
			
			float time = curveback.Evaluate(Mathf.Max(0, value) / showTime);
			float y = endY + ((startY - endY) * time);
			
			obj.transform.SetLocalY(y);
			value -= delay;
		}
	}
	
	private void SetAnimationColor(Color value)
	{
		foreach (var obj in Buttons)
		{
			var button = obj.GetComponent<Button>();
			if(button)
			{
				var color = button.GetColor();
				// Only alpha is taken from the tweened colour; each button keeps its own RGB.
				button.SetColor(new Color(color.r, color.g, color.b, value.a));
			}
		}
		
		foreach (var obj in Texts)
		{
			var text = obj.GetComponent<TextMesh>();
			if(text)
			{
				text.color = new Color(text.color.r,text.color.g,text.color.b,value.a);
			}
		}
	}
	
	/// <summary>
	/// Runs only from Show, so isBuyout and the session's multi flag must be set before Show to
	/// take effect.
	/// </summary>
	private void SetButtonState()
	{
		// 멀티 중에는 컨텍할수 없습니다.
		if (MoveButton != null)
		{
			if (Session.current.isMulti == true)
			{
				MoveButton.GetComponentInChildren<tk2dSprite>().color = Color.gray;
				MoveButton.GetComponent<Button>().SetEnable(false);
			}
			else
			{
				MoveButton.GetComponentInChildren<tk2dSprite>().color = Color.white;
				MoveButton.GetComponent<Button>().SetEnable(true);
			}
		}
		
		if(BuyoutButton != null)
		{
			if (isBuyout == true)
			{
				BuyoutButton.GetComponentInChildren<tk2dSprite>().color = Color.white;
				BuyoutButton.GetComponent<Button>().SetEnable(true);
			}
			else
			{
				BuyoutButton.GetComponentInChildren<tk2dSprite>().color = Color.gray;
				BuyoutButton.GetComponent<Button>().SetEnable(false);
			}
		}
	}
}
