using UnityEngine;
using President.Models;


namespace President.Grid
{
/// <summary>
/// The Visitor's inside capsule item.
/// </summary>
public class VisitorCapsuleInsideItem : MonoBehaviour 
{
	#region Member
	[SerializeField] private tk2dSprite sprite;
	private float endScale = 0.75f;
	#endregion

	/// <summary>
	/// Setup the specified reward.
	/// </summary>
	/// <param name="reward">Reward.</param>
	public void Setup (Reward reward)
	{
		this.sprite.SetSprite (reward.GetIcon ());
		// Starts at zero; OnCompleteLightAppear later grows it to 0.75.
		this.sprite.transform.localScale = Vector3.zero;
		if (reward is ItemReward) {
			// Building icons use half the item icon size and are lowered by 20 units.
			this.sprite.scale = Vector3.one * 80;
		} else if (reward is BuildingReward) {
			this.sprite.scale = Vector3.one * 40;
			this.sprite.transform.localPosition = new Vector3 (
					this.sprite.transform.localPosition.x,
					-20,
					this.sprite.transform.localPosition.z);
		}
	}

	/// <summary>
	/// When the light particle appear complete.
	/// </summary>
	private void OnCompleteLightAppear ()
	{
		iTween.ScaleTo (this.sprite.gameObject, iTween.Hash (
			"scale", Vector3.one * this.endScale,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutBack
			));
	}
}
}
