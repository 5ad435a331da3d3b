/*
 * A panel that reports a shortfall; SetButton chooses which buttons stay visible from a
 * PayableResult.
 */
using UnityEngine;

using President.Models;
using President.Views;

[UnselectGrid]
[IgnoreWhenNotReady]
public class PanelInsufficient : Panel 
{
	public TextMesh	title;

	public GameObject okButton;
	public GameObject noButton;
	public GameObject closeButton;
	
	public void SetButton( PayableResult payType ) 
	{
		// For these four results only the close button stays active. Any other result hides close
		// and leaves OK and No as they are.
		if( payType == PayableResult.InsufficientCoin
		   || payType == PayableResult.InsufficientBattlePoint
		   || payType == PayableResult.InsufficientItem
		   || payType == PayableResult.CannotFillItemByGold )
		{
			this.okButton.gameObject.SetActive ( false );
			this.noButton.gameObject.SetActive ( false );
		}
		else 
		{
			this.closeButton.gameObject.SetActive ( false );
		}
	}
}
