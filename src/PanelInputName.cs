/*
 * A basic panel whose button handler opens that button's Keyboard component and ignores the
 * result.
 */
using UnityEngine;

public class PanelInputName : BasicPanel 
{
	void OnKeyboard(Button b) 
	{
		Keyboard keyboard = b.gameObject.GetComponent<Keyboard>();
		keyboard.Open( delegate(Keyboard.RESULT result, string text)
		{
		});
	}
}
