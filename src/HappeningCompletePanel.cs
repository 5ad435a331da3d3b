/*
 * Shows a completion panel. Setup fills in the optional character image, title logo and bonus
 * marker, then starts a coroutine. That coroutine builds one LevelUpReword copy per reward, lays
 * the copies out and waits out the title time. It then slides in the character and the reward row,
 * counts each reward up in turn and finally pops in the OK button. Update advances the timer that
 * gates this sequence, and an iTween completion callback sets the flag the coroutine waits on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[President.Views.UnselectGrid]
public class HappeningCompletePanel : BasicPanel
{
	[SerializeField]private LevelUpReword reword;
	[SerializeField]private GameObject textRoot;
	[SerializeField]private GameObject specialistRoot;
	[SerializeField]private GameObject specialistImageSpr;
	[SerializeField]private GameObject rewordRoot;
	[SerializeField]private GameObject catchBonusRoot;
	[SerializeField]private Animator titleAnimator;
	
	[SerializeField] private GameObject okButton;
	
	public Animator TitleAnimator { get { return this.titleAnimator; } }

	President.Models.HappeningModel model;

	List<LevelUpReword> rewords = new List<LevelUpReword> ();
	float timeCounter;

	bool isNext;

	Vector3 specialistImageDefaultPos = Vector3.zero;

	List<President.Models.Reward> completeRewards;
	List<int> bonusRewardValues;

	/// <summary>
	/// Captures the character root's resting position before Setup shifts it, so the slide-in tween
	/// can return it there.
	/// </summary>
	void Awake() {
		specialistImageDefaultPos = specialistRoot.transform.localPosition;
	}

	public void Setup(List<President.Models.Reward> rewards, List<int> bonus, President.AssetHolder titleLogoAsset, Texture2D charaImage){
		completeRewards = rewards;
		bonusRewardValues = bonus;

		// The bonus marker shows whenever a bonus list is passed, even an empty one.
		catchBonusRoot.SetActive((bonus != null));
		if (charaImage != null) {
			specialistRoot.SetActive (true);
			specialistImageSpr.renderer.material.mainTexture = charaImage;
			// Starts 500 units below its resting position so the later tween slides it up.
			specialistRoot.transform.localPosition = specialistImageDefaultPos + new Vector3(0, -500, 0);
		}
		else {
			specialistRoot.SetActive (false);
		}
		
		if (titleLogoAsset != null && titleLogoAsset.asset != null) {
			GameObject logo = (GameObject)GameObject.Instantiate (titleLogoAsset.asset);
			logo.transform.parent = textRoot.transform;
			logo.transform.localPosition = Vector3.zero;
			logo.transform.localScale = Vector3.one;
		}
		
		// Hiding the template first means every clone starts inactive, and each clone is switched
		// on only when its count-up turn comes.
		reword.gameObject.SetActive (false);
		rewordRoot.SetActive (false);
		okButton.SetActive (false);
		
		StartCoroutine(Update_Impl());
	}

	IEnumerator Update_Impl()
	{		
		// 報酬表示の生成
		int index = 0;
		foreach(var reword in completeRewards)
		{
			var r = ((GameObject)GameObject.Instantiate(this.reword.gameObject)).GetComponent<LevelUpReword>();
			
			int bonus = 0;
			// Bonuses pair with rewards by index, and a null or shorter list gives 0 to the rest;
			// for example, 3 rewards with bonuses [5] get 5, 0, 0.
			if(bonusRewardValues != null && bonusRewardValues.Count > index)
			{
				bonus = bonusRewardValues[index];
			}
			
			yield return StartCoroutine(r.Setup(reword, bonus));
			r.transform.parent = rewordRoot.transform;
			r.transform.localRotation = Quaternion.identity;
			r.transform.localScale = Vector3.one;

			rewords.Add(r);
			
			index ++;
		}
		// Fixed slots fill a two-column grid row by row for one to four rewards; with zero or more
		// than four, no positions are set here.
		switch (rewords.Count) {
		case 1:
			rewords[0].transform.localPosition = new Vector3(-45f, -70f, -100f);
			break;
		case 2:
			rewords[0].transform.localPosition = new Vector3(-130f, -45f, -100f);
			rewords[1].transform.localPosition = new Vector3(-130f, -95f, -100f);
			break;
		case 3:
			rewords[0].transform.localPosition = new Vector3(-130f, -45f, -100f);
			rewords[1].transform.localPosition = new Vector3(80f, -45f, -100f);
			rewords[2].transform.localPosition = new Vector3(-130f, -95f, -100f);
			break;
		case 4:
			rewords[0].transform.localPosition = new Vector3(-130f, -45f, -100f);
			rewords[1].transform.localPosition = new Vector3(80f, -45f, -100f);
			rewords[2].transform.localPosition = new Vector3(-130f, -95f, -100f);
			rewords[3].transform.localPosition = new Vector3(80f, -95f, -100f);
			break;
		}
		
		// Waits until the panel's Update has accumulated 2 seconds of deltaTime.
		while(IsPlayingTitleAnime()){
			yield return new WaitForEndOfFrame();
		}
		
		SoundManager.Instance.PlaySE("014_e_hanabi");

		//りゅるりゅると吸い込まれる感じ
		iTween.MoveTo(specialistRoot, 
		              iTween.Hash("position", specialistImageDefaultPos, "islocal", true,
		                          "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));

		if (rewords.Count > 0) {
			isNext = false;
			rewordRoot.SetActive (true);
			// The row is placed 800 units to the right and tweened to x 0; at the end iTween calls
			// OnCompleteRewordAppear on this object, which ends the wait below.
			rewordRoot.transform.localPosition = new Vector3 (800, rewordRoot.transform.localPosition.y, rewordRoot.transform.localPosition.z);
			iTween.MoveTo (rewordRoot, 
			               iTween.Hash ("x", 0f,
			             "islocal", true,
			             "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad,
			             "oncomplete", "OnCompleteRewordAppear", "oncompletetarget", gameObject
			             ));
			
			while (!isNext) {
				yield return new WaitForEndOfFrame ();
			}
			
			foreach (var r in rewords) {
				r.gameObject.SetActive (true);
				yield return StartCoroutine (r.CountUp (0.4f));
				r.ApplyToData ();
			}
		}

		okButton.SetActive (true);
		okButton.transform.localScale = Vector3.zero;
		iTween.ScaleTo (okButton, 
		                iTween.Hash (
						"scale", Vector3.one, 
						"time", 0.3f, 
						"easetype", iTween.EaseType.easeOutBack
						));
	}

	void OnCompleteRewordAppear ()
	{
		isNext = true;	
	}

	protected override void Update ()
	{
		base.Update ();
		this.timeCounter += Time.deltaTime;
	}

	/// <summary>
	/// True during the first 2 seconds of accumulated frame time.
	/// </summary>
	public bool IsPlayingTitleAnime(){
		return (this.timeCounter < 2.0f);
	}
}
