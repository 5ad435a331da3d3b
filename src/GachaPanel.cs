/*
 * Drives the gacha roll screen from a GachaManager: Setup subscribes to its ready and roll events,
 * which move the rolling animation from start to wait to finish, and OnDestroy unsubscribes. Each
 * frame after the manager reports completion, the panel plays its open animation when the elected
 * building is not in the model's already-got list, and it hides the skip button. The remaining
 * public methods place a checkmark, play a sound and flash the won building at the GOT_BUILDING
 * marker.
 */
using System;
using UnityEngine;
using President;
using System.Linq;
using President.Models;
using President.ViewModels;
using President.Views;

[UnselectGrid]
public class GachaPanel : BasicPanel
{
	[SerializeField] GameObject skipButton;
	[SerializeField] GameObject rolling;
	[SerializeField] GameObject checkMark;
	
	GachaManager mgr;
	
	public void Setup(GachaManager mgr)
	 {
		this.mgr = mgr;
		
		this.skipButton.GetComponent<tk2dCameraAnchor>().AnchorCamera = UICamera.Instance.mainCamera.camera;
		// Skipping is not offered during the tutorial.
		this.skipButton.SetActive(!this.mgr.IsTutorial);
		
		mgr.OnReadyForRoll += HandleReadyForRoll;
		mgr.OnRoll += HandleRoll;
		this.rolling.GetComponent<Animator>().Play("start");
	}

	void HandleReadyForRoll ()
	{
		rolling.GetComponent<Animator>().Play("wait");
	}

	void HandleRoll ()
	{
		rolling.GetComponent<Animator>().Play("finish");
	}
	
	void OnDestroy()
	{
		if (mgr == null) return;
		mgr.OnReadyForRoll -= HandleReadyForRoll;
		mgr.OnRoll -= HandleRoll;
	}
	
	protected override void Start ()
    {
		base.Start ();
	}
	
	// Update is called once per frame
	protected override void Update ()
    {
		base.Update ();
		
		if (mgr == null) return;
		if (mgr.IsComplete()) {
			
			// Only the first elected item is checked; an already-got building skips the open
			// animation.
			if (!mgr.Model.alreadyGotBuildingIds.Contains(mgr.ElectedModel.items.FirstOrDefault().buildingId)) {
				this.GetComponent<Animator>().Play("open");
			}
			
			this.skipButton.SetActive (false);
		}
	}
	
	public void SetCheckmarkPosition()
	{
		TransformMarker marker = TransformMarker.Retrieve("GOT_BUILDING");
		if (marker != null) {
			// Offsets the checkmark by +45 x and -10 y from the marker.
			checkMark.transform.position = marker.transform.position + new Vector3(45f, -10f, 0f);
		}
	}
	
	public void PlayCheckSE()
	{
		Singleton<SoundManager>.I.PlaySE("229_e_roulette_check");
	}
	
	public void UpdateBuildingColor()
	{
		var marker = TransformMarker.Retrieve("GOT_BUILDING");
		if (marker != null) {
			var renderObj = marker.transform.parent.GetComponent<MeshRenderer>();
			renderObj.material.shader = Shader.Find("President/GUISprite Color Add");
			
			// 加算用のマテリアルにすると色が白になるので黒に設定
			renderObj.material.color = new Color(1, 1, 1, 0);
			iTween.ColorTo(renderObj.gameObject, new Color(0, 0, 0, 0), 1f);
			iTween.PunchScale(renderObj.gameObject, Vector3.one, 1f);
		}
	}
	
	void OnSkip()
	{
		if (mgr == null) {
			return;
		}
		
		mgr.OnSkip();
	}
}
