/*
 * Displays one reward as an icon and a counted-up number. Setup chooses the icon sprite, scale,
 * offset and target value from the reward's runtime type, sets the bonus label, and hides the icon
 * and number. CountUp then pops the icon in, counts the text from 0 to the target, plays a sound
 * for coin and gold rewards and pulses the row's scale. iTween completion callbacks set isNext,
 * which gates the count.
 */
using UnityEngine;
using System.Collections;
using President;

public class LevelUpReword : MonoBehaviour {

	[SerializeField]private tk2dSprite icon;
	[SerializeField]private tk2dTextMesh text;
	
	[SerializeField]private tk2dTextMesh bonusText;

	/// <summary>
	/// Elapsed time for the interpolated count; it starts at 0 and nothing here resets it.
	/// </summary>
	float counter;
	int endValue;
	President.AssetHolder assetHolder;
	
	/// <summary>
	/// Set true by OnCompleteCommon when a tween ends; CountUp waits on it before showing the
	/// number.
	/// </summary>
	bool isNext;

	President.Models.RewardType rewardType;

	public IEnumerator Setup(
			President.Models.Reward reward,
	        int bonus = 0
            )
	{
		// A reward of none of the five handled types leaves the target at 0 and the sprite, text
		// and type unchanged.
		endValue = 0;
		if (reward is President.Models.CoinReward) {
			icon.SetSprite(((President.Models.CoinReward)reward).GetIcon());
			icon.scale = Vector3.one * 0.75f;
			// The cast truncates any fractional value toward zero.
			endValue = (int)((President.Models.CoinReward)reward).value;
			text.text = "0";
			rewardType = President.Models.RewardType.COIN;
		}
		else if (reward is President.Models.GoldReward) {
			icon.SetSprite(((President.Models.GoldReward)reward).GetIcon());
			icon.scale = Vector3.one * 0.75f;
			icon.transform.localPosition = icon.transform.localPosition + Vector3.down * 5f;
			endValue = (int)((President.Models.GoldReward)reward).value;
			text.text = "0";
			rewardType = President.Models.RewardType.GOLD;
		}
		else if(reward is President.Models.ItemReward) {
			// Item and development point icons use scale 50 and drop by half that, 25 units, while
			// coin and gold use 0.75 and battle points 0.5.
			float baseScale = 50;
			President.Models.ItemReward itemReward = reward as President.Models.ItemReward;
			icon.SetSprite(itemReward.GetIcon());
			icon.scale = Vector3.one * baseScale;
			icon.transform.localPosition = icon.transform.localPosition + Vector3.down * baseScale * 0.5f;
			endValue = (int)itemReward.value;
			text.text = "0";
			rewardType = President.Models.RewardType.ITEM;
		}
		else if(reward is President.Models.BattlePointReward) {
			President.Models.BattlePointReward battlePointReward = reward as President.Models.BattlePointReward;
			icon.SetSprite(battlePointReward.GetIcon());
			icon.scale = new Vector3(0.5f, 0.5f, 0.5f);
			icon.transform.localPosition = icon.transform.localPosition + Vector3.down * 5f;
			endValue = (int)battlePointReward.value;
			text.text = "0";
			rewardType = President.Models.RewardType.POINT;
		}
		else if(reward is President.Models.DevelopmentPointReward) {
			float baseScale = 50;
			President.Models.DevelopmentPointReward developPointReward = reward as President.Models.DevelopmentPointReward;
			icon.SetSprite(developPointReward.GetIcon());
			icon.scale = Vector3.one * baseScale;
			icon.transform.localPosition = icon.transform.localPosition + Vector3.down * baseScale * 0.5f;
			endValue = (int)developPointReward.value;
			text.text = "0";
			rewardType = President.Models.RewardType.DEVELOPMENT_POINT;
		}
		
		if (bonusText != null) {
			
			// Only positive bonuses show, so 12 becomes "+12", while zero or a negative value
			// clears the label.
			if (bonus > 0) {
				bonusText.text = "+" + bonus;
			}
			else {
				bonusText.text = string.Empty;
			}
		}
		
		// The icon starts at zero scale and the number hidden, so CountUp's scale tween reveals
		// them.
		icon.transform.localScale = Vector3.zero;
		text.gameObject.SetActive(false);
		
		yield return null;
	}

	void OnCompleteCommon () {
		this.isNext = true;
	}

	public IEnumerator CountUp(float time)
	{
		iTween.ScaleTo (icon.gameObject, iTween.Hash (
			"scale", Vector3.one,
			"time", 0.3f,
			"easetype", iTween.EaseType.easeOutBack,
			"oncomplete", "OnCompleteCommon", "oncompletetarget", gameObject
			));
		
		while (!this.isNext)
		{
			yield return null;
		}

		text.gameObject.SetActive(true);

		// With a zero deltaTime, such as when time is paused, no counting happens and the final
		// value is written at once.
		if (Time.deltaTime > 0)
		{
			// time / deltaTime estimates how many frames the count should last; at 60 fps and 0.4
			// s that is 24. A target of 10 then steps 1 to 10 one per frame, while 1000 uses the
			// time-based lerp.
			if (endValue < (int)(time / Time.deltaTime))
			{
				int nowValue = 0;
				while(nowValue < endValue){
					nowValue ++;
					text.text = nowValue.ToString("#,0");
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				while(counter <= time){
					counter += Time.deltaTime;
					// Floors the lerp, so a target of 1000 with counter 0.1 of 0.4 shows 250;
					// "#,0" adds group separators.
					text.text = Mathf.FloorToInt(Mathf.Lerp(0, endValue, counter/time)).ToString("#,0");
					yield return new WaitForEndOfFrame();
				}
			}
		}
		
		text.text = endValue.ToString ("#,0");
		this.PlaySE();
		// Pulse tween, started without waiting: OnUpdateSinScale gets values from 0 to 1 over 0.3
		// s. With no oncompletetarget, iTween calls OnCompleteCommon on this object.
		iTween.ValueTo (gameObject, 
		                iTween.Hash (
			"from", 0f,
			"to", 1f,
			"time", 0.3f,
			"onupdate", "OnUpdateSinScale",
			"oncomplete","OnCompleteCommon"			
		));
	}
	
	/// <summary>
	/// Only coin and gold rewards play a sound, and both use the same effect.
	/// </summary>
	public void PlaySE()
	{
		switch(rewardType)
		{
		case President.Models.RewardType.COIN: SoundManager.Instance.PlaySE("023_e_coinbar_plus"); break;
		case President.Models.RewardType.GOLD: SoundManager.Instance.PlaySE("023_e_coinbar_plus"); break;
		}
	}
	
	public void ApplyToData()
	{
		switch(rewardType)
		{
		case President.Models.RewardType.COIN:
				break;
		case President.Models.RewardType.GOLD:
				break;
		}
	}
	
	public int GetWidth()
	{
		// Truncated x of the sprite's first bounds entry plus the text's wrap width.
		return (int)icon.GetCurrentSpriteDef().boundsData[0].x + text.wordWrapWidth;
	}
	
	void OnUpdateSinScale(float value)
	{
		// Maps 0 to 1 onto sin of 0 to 180 degrees, peaking at 0.5, so the scale goes 1, 1.1, 1.
		float x = Mathf.Sin(Mathf.Deg2Rad * (value) * 180f);
		
		transform.localScale = Vector3.one * Mathf.Lerp(1, 1.1f, x);
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnDestroy()
	{
		if(this.assetHolder != null)
		{
			this.assetHolder.RequestRelease("default");
			this.assetHolder = null;
		}
	}
}
