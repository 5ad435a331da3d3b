/*
 * Spins the gift box until Open runs. Open triggers the box animation, spawns the reward item in
 * the UI and scales it in, then out, and destroys it. While the item exists, Update pins it to the
 * box's screen position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using President.Grid;
using President.Models;
using President.Views;

namespace President.Grid
{
/// <summary>
/// 客の持ち物のプレゼント箱のコントローラ.
/// </summary>
public class VisitorCapsule : MonoBehaviour
{
	#region Members

	/// <summary>
	/// False while the box spins. Open sets it to true, and it is never reset to false afterwards.
	/// </summary>
	private bool isOpen;
	private float rotY;
	private Animator animator;
	private VisitorCapsuleInsideItem item;
	#endregion

	#region Methods
	#endregion

	#region Callbacks
	void Awake ()
	{
		this.animator = GetComponent<Animator>();
	}

	/// <summary>
	/// 箱を開けるアニメーションんを再生けして、報酬を何かを演出付きで表示する
	/// </summary>
	/// <returns>The open.</returns>
	/// <param name="reward">Reward.</param>
	public IEnumerator Open (Reward reward)
	{
		this.isOpen = true;
		this.animator.SetTrigger ("OnOpen");
		this.item = ((GameObject)Instantiate (Resources.Load ("UI/PresentInsideItem")))
				.GetComponent<VisitorCapsuleInsideItem>();
		this.item.Setup(reward);
		this.item.transform.parent = GameUI.Instance.transform;
		this.item.transform.localScale = Vector3.zero;
		SoundManager.Instance.PlaySE ("056_e_build_ex");
		// iTween sends the oncomplete message to the tweened item, whose OnCompleteLightAppear
		// scales the inner sprite.
		iTween.ScaleTo (this.item.gameObject, iTween.Hash (
			"scale", Vector3.one,
			"time", 0.5f,
			"easetype", iTween.EaseType.easeOutBack,
			"oncomplete", "OnCompleteLightAppear"
			));

		// The timeline runs as follows: a scale-in over 0.5 s, a hold until 2.5 s, a scale-out
		// over 1 s, and destruction at 3.5 s.
		yield return new WaitForSeconds (1.50f);
		yield return new WaitForSeconds (1.00f);

		iTween.ScaleTo (this.item.gameObject, iTween.Hash (
			"scale", Vector3.zero,
			"time", 1.00f,
			"easetype", iTween.EaseType.easeInBack
			));

		yield return new WaitForSeconds (1.00f);
		Destroy (this.item.gameObject);
	}

	private void Update ()
	{
		if (!this.isOpen) {
			// Spins at 30 degrees per second, so one full turn takes 12 seconds.
			this.rotY += 30 * Time.deltaTime;
			transform.localRotation = Quaternion.Euler (0, this.rotY, 0);
		} else {
			transform.localRotation = Quaternion.identity;
			if (this.item != null) {
				var screenPos = GridCamera.Instance.WorldToScreen (transform.position);
				// Converts the box's grid screen position into UI-camera world space at z 0 so the
				// item follows the box.
				var pos = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint (screenPos);
				pos.z = 0.0f;
				this.item.transform.position = pos;
			}
		}
	}
	#endregion
}
}
