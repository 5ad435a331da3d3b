/*
 * Runs the title screen and the opening movie as a coroutine-driven state. Process waits for the
 * grid camera, loads the title background bundle, and only inside that load's callback asks for
 * the opening BGM and opening prefab. The asset fields are filled by those callbacks and polled by
 * the coroutines. Once the background arrives, Process shows it with the title panel. Pressing
 * start fades out and runs Opening, which waits for both opening assets, plays the movie through
 * the screen effect until it ends or is skipped, then enters SelectCompanyState. LeaveImpl tears
 * down whatever exists at that moment.
 */
using UnityEngine;
using System.Collections;
using President.Networking;
using System;
using President.Models;
using President.ViewModels;
using Message;
using President.App.MainStates.TitleStates;

namespace President.App.MainStates{

	public class TitleState : Base {

		/// <summary>
		/// Filled by the PrepareBGM callback; Opening will not start the movie until this and
		/// assetOpening are both set.
		/// </summary>
		AssetHolder assetOpeningBGM;
		AssetHolder assetOpening;
		AssetHolder assetTitle;
		GameObject opening;
		GameObject titleBG;

		TitlePanel panel;

		// タイトルの操作無効
		bool isStartPressed = false;

		// ムービー中断
		bool isSkipMovie = false;

		/// <summary>
		/// Created in Opening from a Resources prefab and placed beside the opening's animation
		/// listener when one is found.
		/// </summary>
		DispSubtitle dispSubtitle;

		protected override void EnterImpl() 
		{
			// Process runs as a coroutine, so EnterImpl returns before any asset has loaded.
			StartCoroutine(Process());
		}

		protected override void LeaveImpl() 
		{
			// Each step is null-checked, so leaving works at any point of loading or playback; the
			// screen effect that Process disables is switched back on and both BGMs fade out over
			// one second.
			if(panel != null){
				panel.Hide();
				panel = null;
			}

			if(SingletonBehaviour<President.Grid.GridCamera>.Instance != null){
				SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.gameObject.SetActive(true);
			}

			if(Singleton<SoundManager>.Instance != null){
				Singleton<SoundManager>.Instance.StopBGM("OpeningBGM", 1.0f);
				Singleton<SoundManager>.Instance.StopBGM("02_cty_bgm_Title", 1.0f);
			}

			if (opening != null) {
				UnityEngine.Object.Destroy(opening);
				opening = null;
			}

			if (titleBG != null) {
				UnityEngine.Object.Destroy(titleBG);
				titleBG = null;
			}

			if (assetOpening != null) {
				assetOpening.RequestRelease("default");
				assetOpening = null;
			}

			if (assetTitle != null) {
				assetTitle.RequestRelease("default");
				assetTitle = null;
			}
			
			base.LeaveImpl();
		}

		IEnumerator Process() 
		{
			// The GridCamera singleton may not exist yet on entry, so this polls once per frame
			// until it does.
			while (SingletonBehaviour<President.Grid.GridCamera>.Instance == null) {
				yield return null;
			}

			SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.gameObject.SetActive(false);

			// The BGM and opening prefab requests are nested in this callback, so their fields
			// stay null until the title background has loaded.
			var titleLoadContext = SingletonBehaviour<AssetLoader>.Instance.LoadAsset(
			    AssetLocation.PrefabBundle("Title", "TitleBG", LoadingPriority.HIGH),
				(asset) => {
					assetTitle = asset;

					Singleton<SoundManager>.Instance.PrepareBGM("OpeningBGM", (a) => {
						assetOpeningBGM = a;
					});
					

					SingletonBehaviour<AssetLoader>.Instance.LoadAsset(
						AssetLocation.PrefabBundle("Title", "Opening", LoadingPriority.HIGH),
						(aa) => {
							assetOpening = aa;
						}
					);
				}
			);

			SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Common_msg.LOADING_DOWNLOADING));
			// The fade's progress display follows only the title background load, not the nested
			// opening loads.
			SingletonBehaviour<Fade>.Instance.SetProgress(titleLoadContext);
			
			// Casting to object makes this a plain reference test, so any == overload on
			// AssetHolder is not used.
			while((object)assetTitle == null)
			{
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForEndOfFrame();
			
			SingletonBehaviour<Fade>.Instance.InImmediate();

			// Parenting to the UI main camera and resetting the local transform puts the
			// background at the camera's own position and orientation.
			titleBG = UnityEngine.Object.Instantiate((GameObject)assetTitle.asset) as GameObject;
			titleBG.transform.parent = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.transform;
			titleBG.transform.localPosition = Vector3.zero;
			titleBG.transform.localRotation = Quaternion.identity;
			titleBG.transform.localScale = Vector3.one;

			var vm = new TitleViewModel();
			vm.OnStart += OnStart;
			vm.OnAdvanced += OnAdvancedLogin;
			vm.OnCache += OnDeleteCache;

			panel = panels.Show<TitlePanel>("TitlePanel", vm);
			panel.onSkipMovie = OnSkipMovie;
			m_basePanel = panel;


			Singleton<SoundManager>.I.PlayBGM("02_cty_bgm_Title", 1.0f);
			
			NetworkNative.checkReferrerSendToAppBrowser();
		}

		void OnStart()
		{
			// The flag is only ever set to true here, so every start press after the first is
			// ignored for the rest of this state.
			if (isStartPressed) {
				return;
			}
			isStartPressed = true;

			Singleton<SoundManager>.Instance.StopBGM("02_cty_bgm_Title", 1.0f);
			Singleton<SoundManager>.Instance.PlaySE("pa_pe_002");

			// Only after the fade-out coroutine finishes is the background destroyed and the
			// opening started.
			UnityUtils.InvokeAfterCoroutine(this, 
				SingletonBehaviour<Fade>.Instance.Out(), 
				() => {
				if (titleBG != null) {
					UnityEngine.Object.Destroy(titleBG);
					titleBG = null;
				}
				StartCoroutine(Opening());
			});
		}

		IEnumerator Opening() 
		{
			// The opening assets were requested from inside the title load callback and can still
			// be loading when start is pressed.
			while ((object)assetOpening == null || (object)assetOpeningBGM == null) {
				yield return new WaitForEndOfFrame();
			}
			
			//--- Opening Instantiate
			opening = UnityEngine.Object.Instantiate((GameObject)assetOpening.asset) as GameObject;
			opening.transform.parent = SingletonBehaviour<President.Views.UICamera>.Instance.mainCamera.transform;
			opening.transform.localPosition = Vector3.zero;
			opening.transform.localRotation = Quaternion.identity;
			opening.transform.localScale = Vector3.one;

			// Subtitle Instantiate
			dispSubtitle = ((GameObject)GameObject.Instantiate(Resources.Load("Title/DispSubtitle"))).GetComponent<DispSubtitle>();

			// With a listener, the subtitle becomes a sibling of it, receives its messages, and
			// takes the first orthographic camera under that parent for its layout; without one,
			// none of this setup happens.
			var listener = opening.GetComponentInChildren<AnimationEventListener>();
			if (listener != null) {
				listener.SendTarget = dispSubtitle.gameObject;

				dispSubtitle.transform.parent = listener.transform.parent.transform;
				dispSubtitle.transform.localPosition = Vector3.zero;
				dispSubtitle.transform.localRotation = Quaternion.identity;
				dispSubtitle.transform.localScale = Vector3.one;

				foreach (var cam in dispSubtitle.transform.parent.GetComponentsInChildren<Camera>()) {
					if (cam.orthographic) {
						dispSubtitle.parentCamera = cam;
						break;
					}
				}
			}

			// Every camera in the opening renders into the screen effect's capture texture, so the
			// movie is seen only through the screen effect plane.
			foreach (var cam in opening.GetComponentsInChildren<Camera>()) {
				cam.targetTexture = SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.CaptureTexture;
			}
			
			SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.gameObject.SetActive(true);

			// The opening stays inactive while the shader and noise values are set, and is
			// reactivated after the title is hidden and the fade-in starts.
			opening.SetActive(false);

			var mat = SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.RenderingPlane.renderer.material;
			mat.shader = Shader.Find("Custom/ScreenEffect/StartTVNoise");
			SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.SetNoisePower(0.02f);
			mat.SetFloat("_NoiseWaveSize", 20.0f);
			mat.SetFloat("_NoiseSpeed", -0.7f);

			panel.HideTitleAndDispSkip();
			SingletonBehaviour<Fade>.Instance.In();

			opening.SetActive(true);
			
			yield return new WaitForEndOfFrame();

			Singleton<SoundManager>.Instance.PlayLoadedBGM("OpeningBGM", false);

			// The loop ends when the opening is destroyed or the skip flag is set; on each frame
			// it sets the screen effect camera depth back to 0.
			while (opening != null && ! isSkipMovie) {
				SingletonBehaviour<President.Grid.GridCamera>.Instance.ScreenEffect.camera.depth = 0.0f;
				yield return null;
			}

			UnityUtils.InvokeAfterCoroutine(this, 
				SingletonBehaviour<Fade>.Instance.Out(), 
				() => {
				if (opening != null) {
					UnityEngine.Object.Destroy(opening);
					opening = null;
				}
				// isNewUser is set on the manager before SelectCompanyState is entered.
				manager.isNewUser = true;
				Enter<SelectCompanyState>();
			});
		}

		/// <summary>
		/// Wired to the panel's onSkipMovie in Process; it ends the wait loop in Opening.
		/// </summary>
		void OnSkipMovie() {
			isSkipMovie = true;
		}

		void OnAdvancedLogin()
		{
			this.State<TitleState>().Enter<AdvancedLoginSelectState>();
		}

		void OnDeleteCache()
		{
			// Confirming deletes the cache and reboots at once; cancelling does nothing.
			gameUI.ShowConfirmPanel(
				GameString.GetString(Common_msg.OPTION_CLEAR_CACHE_CONFIRM),
				() => {
				CacheUtil.DeleteCache();
				Main.RebootImmediate();
			},
				() => {
			});
		}

		void SwapShaderForUnityEditor(GameObject target)
		{
		}
	}
}
