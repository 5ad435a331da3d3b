/*
 * Drives the tips display. Set binds a TipsViewModel to the binding context, and SetAlpha fades
 * the background, texts and title sprite while keeping their RGB. Update runs a timed wobble of
 * the title and a steady horizontal scroll of the town texture.
 */
using UnityEngine;
using President.Binders;
using President.ViewModels;

namespace President.Views
{
    /// <summary>
    /// chain-field UI 上で tips を表示するGameObject behavior 
    /// </summary>
	public class TipsViewer : MonoBehaviour {

		private const float FLIP_INTERVAL = 2.0f;
		private const float FLIP_TIME = 2.0f;
		private const float SWITCH_TIME = 4.0f;
		private const float SWITCH_SWAY = 5.0f;

		[SerializeField] private BindingContext context;
		[SerializeField] private tk2dSlicedSprite bg;
		[SerializeField] private TextMesh text;
		[SerializeField] private GameObject titleRoot;
		[SerializeField] private tk2dSprite titleBg;
		[SerializeField] private TextMesh title;
		[SerializeField] private GameObject tipsTown;

		private bool isFlip = false;
		/// <summary>
		/// Starts at -3, so the first flip begins after about 5 seconds; after that the counter
		/// resets at SWITCH_TIME, giving a flip about every 4 seconds.
		/// </summary>
		private float timeCounter = -3;

		public void Set()
		{
			Set(new TipsViewModel());
		}

		public void Set(TipsViewModel model)
		{
			context.viewModel = model;
		}

		public void SetAlpha(float alpha)
		{
			bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, alpha);
			text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
			title.color = new Color(title.color.r, title.color.g, title.color.b, alpha);
			titleBg.color = new Color(titleBg.color.r, titleBg.color.g, titleBg.color.b, alpha);
		}

		void Start ()
		{
			tipsTown.renderer.material.mainTextureOffset = Vector2.zero;
		}

		void Update ()
		{
			timeCounter += Time.deltaTime;

			if(!isFlip)
			{
				if(timeCounter > FLIP_INTERVAL)
				{
					// Tweens a value from 0 to 1 over FLIP_TIME, calling OnUpdateFlip at each
					// step.
					iTween.ValueTo(gameObject, iTween.Hash(
						"from", 0.0f,
						"to", 1.0f,
						"time", FLIP_TIME,
						"easetype", iTween.EaseType.easeOutQuad,
						"onupdate", "OnUpdateFlip"));

					isFlip = true;
				}
			}
			else
			{
				if(timeCounter > SWITCH_TIME)
				{
					timeCounter = 0.0f;
					isFlip = false;
				}
			}

			// ローズの街オブジェクトのテクスチャ横スクロール処理
			tipsTown.renderer.material.mainTextureOffset += new Vector2(-0.05f, 0.0f) * Time.deltaTime;
		}

		private void OnUpdateFlip(float value)
		{
			// Gives four sine cycles across the tween, damped by (1 - value) and scaled by
			// SWITCH_SWAY; at value 0.0625 the sine is 1, giving 0.9375 * 5 ≈ 4.7 degrees.
			float scale = Mathf.Sin(Mathf.Deg2Rad * value * 360.0f * 4);
			titleRoot.transform.rotation = Quaternion.Euler(0, 0, scale * (1.0f - value) * SWITCH_SWAY);
		}
	}
}
