/*
 * Panel that calls Clear on ButtonParent each time it is shown, and hides itself when BuildElement
 * is invoked.
 */
using President.Binders;
using President.Models;
using President.Models.Defs;
using UnityEngine;

public class SubordinatePanel : Panel
{
	public GameObject ConfirmPanel;
	public Transform ButtonParent;
	
	public TextMesh NeedTime;
	public TextMesh NeedCoin;
	
	protected override void OnPanelShowing()
	{
		base.OnPanelShowing();
		ButtonParent.Clear();
	}
	
	public void BuildElement(Button button)
	{
		this.Hide();
	}
	
	public void Subordinate(Button button)
	{
	}
}
