/*
 * Boot sequence: resets cached singletons, picks the UI language and its text atlas, then requests
 * the API regions. Once regions arrive it loads the asset index, starting the definition load and
 * some prefetches as named entries report in. When the whole index has updated, it turns asset
 * auto-update back on. It then moves to the opening state if a saved token exists, or to the
 * account-switch state otherwise. Region and index failures show an error and retry the same
 * request, and progress for the loading display goes from 0 to 0.3 to 1.
 */
namespace President.App.MainStates
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	using UnityEngine;

	using President.Assets;
	using President.Grid;
	using President.Models;
	using President.Networking;
	using President.Views;
	using PanelGeneralAlert = global::PanelGeneralConfirm;

	public class BootState : Base, IProgressable
	{
		private bool m_loadDefInvoked;
		private float m_initializeProgress;
		float IProgressable.value { get { return this.m_initializeProgress; } }
		/// <summary>
		/// Static, so atlases loaded on an earlier boot are reused when this state is entered
		/// again; keys are "Text_" plus the upper-cased language id.
		/// </summary>
		private static Dictionary<string, tk2dSpriteCollectionData> m_languageAtlasCache = new Dictionary<string, tk2dSpriteCollectionData>();

		public BootState()
		{
		}

		private void ClearSingleton()
		{
			AssetLoader.Reset();
			AssetPreDownloader.Reset();
			Singleton<AssetVersionManager>.Reset();
			Singleton<LocalNotificationManager>.Reset();
			Singleton<PrefabCache>.Reset();
			Singleton<ProfilingMarker>.Reset();
			Singleton<PurchaseListManager>.Reset();
		}

		protected override void EnterImpl()
		{
			// Cleared on every entry so a repeated boot loads the definitions again.
			m_loadDefInvoked = false;
			this.ClearSingleton();

			manager.UnregisterAssetIndexUpdateHandler();
			Singleton<AssetVersionManager>.Instance.autoUpdate = false;

			SetupSysLanguage();
			SingletonBehaviour<ApiRegionManager>.Instance.RequestApiRegions(HandleGetApiRegions);
			SetupEditorEnvironment();

			Application.backgroundLoadingPriority = ThreadPriority.High;
			Application.targetFrameRate = 30;
			Shader.SetGlobalFloat("_OutlineSize", 1.3f);

			m_initializeProgress = 0;

			SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_CONNECTING));

			Native.Instance.setAcv(Env.compatibilityVersion);
			Native.Instance.setAcvMinor(Env.minorVersion);

			FacebookController fbController = FacebookController.Instance;
			fbController.Initialize();

			// 状態遷移しつづけると、DefやAssetIndexがDLされまくるので、はかっておく
			Singleton<AssetVersionManager>.Instance.PrefetchDefIndex();
		}

		private void SetupSysLanguage()
		{
			// ローカライズ用きりかえ ----------------------
			string lang = PlayerPrefs.GetString("language-id");
			// With no saved choice, the system language decides: French, Italian, German and
			// Spanish map to their codes and anything else falls back to English. The result is
			// saved so later boots use the stored value.
			if (string.IsNullOrEmpty(lang))
			{
				switch (Application.systemLanguage)
				{
					case SystemLanguage.French:		// フランス語
						GameUI.languageID = "fr";
						break;
					case SystemLanguage.Italian:	// イタリア語
						GameUI.languageID = "it";
						break;
					case SystemLanguage.German:		// ドイツ語
						GameUI.languageID = "de";
						break;
					case SystemLanguage.Spanish:	// スペイン語
						GameUI.languageID = "es";
						break;
					default:
						GameUI.languageID = "en";
						break;
				}
				PlayerPrefs.SetString("language-id", GameUI.languageID);
				PlayerPrefs.Save();
			}
			else
			{
				GameUI.languageID = lang;
			}
			
			GameString.Apply();

			// remove double AssetLoad
			tk2dSpriteCollectionData atlas;
			if (m_languageAtlasCache.TryGetValue("Text_" + GameUI.languageID.ToUpper(), out atlas))
			{
				GameUI.textAtlas = atlas;
			}
			else
			{
				GameUI.textAtlas = tk2dSystem.LoadResourceByName<tk2dSpriteCollectionData>("Text_" + GameUI.languageID.ToUpper());
				m_languageAtlasCache.Add("Text_" + GameUI.languageID.ToUpper(), GameUI.textAtlas);
			}
			global::Debug.Log("Loaded language atlas: Text_" + GameUI.languageID.ToUpper());
			if (GameUI.textAtlas == null)
			{
				global::Debug.LogError("Failed to load language atlas! Text_{0}", GameUI.languageID.ToUpper());
			}

			// To check current system language
			global::Debug.Log("System Language set to: " + GameUI.languageID.ToUpper());
		}

		// ============= event handlers


		public override void OnBack()
		{
		}

		private void HandleGetApiRegions(Error error)
		{
			if (!error.hasError)
			{
				// 0.3 marks the regions step as done; the asset index steps take it on to 1.
				m_initializeProgress = 0.3f;
				

				Singleton<AssetVersionManager>.Instance.LoadAssetIndex(this.HandleAssetIndexUpdate, delegate (string name)
				{
					if (name == "Def")
					{
						this.LoadDef();
					}

					if (name == "Sound/BGM")
					{
						this.PrefetchOpeningBGM();
					}

					if (name == "Title")
					{
						this.PrefetchTitleResources();
					}
				});
			}
			else
			{
				// The callback given to ProcessError repeats the region request with this same
				// handler.
				ProcessError(error, e =>
				{
					SingletonBehaviour<ApiRegionManager>.Instance.RequestApiRegions(this.HandleGetApiRegions);
				}, Panel.Layer.FRONTMOST);
			}
		}

		private void PrefetchOpeningBGM()
		{
			if (manager.playerPrefsModel.agreement)
			{
				// Already agreed. no need
				return;
			}

			// The completion callback does nothing with its result.
			SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(AssetLocation.BGMBundle("Sound/BGM", "OpeningBGM", LoadingPriority.HIGH), (bool a) => { });
		}

		private void PrefetchTitleResources()
		{
			if (manager.playerPrefsModel.agreement)
			{
				// Already agreed. no need
				return;
			}

			SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(AssetLocation.PrefabBundle("Title", "TitleBG", LoadingPriority.VERY_HIGH), (bool a) => { });
			SingletonBehaviour<AssetDownloader>.Instance.RequestDownload(AssetLocation.PrefabBundle("Title", "Opening", LoadingPriority.HIGH), (bool a) => { });
		}

		private IEnumerator UpdateAssetVersionLoading(List<IProgressable> progresses)
		{
			int current = 0;
			int all = progresses.Count;
			foreach (var p in progresses)
			{
				// Progressables are awaited one at a time in list order, and after each one
				// progress moves across the 0.3 to 1 range. For example, 2 of 4 done gives 0.3 +
				// 0.5 × 0.7 = 0.65; an empty list leaves progress unchanged.
				while (p.value < 1)
				{
					yield return null;
				}
				current++;
				this.m_initializeProgress = ((float)current / all) * (1f - 0.3f) + 0.3f;
			}
		}

		private void HandleAssetIndexUpdate(bool succeeded)
		{
			if (succeeded)
			{
				// The Def entry may already have started the load through the index callback; the
				// flag keeps it from running twice.
				if (!this.m_loadDefInvoked)
				{
					this.LoadDef();
				}
				Singleton<AssetVersionManager>.Instance.autoUpdate = true;
				m_initializeProgress = 1;
				Forward();
			}
			else
			{
				// The alert's OK asks the version manager for the index again with this handler,
				// so each failure brings one more alert and retry.
				ShowAlert(GameString.GetString(Message.Common_msg.NETWORK_ERROR_CONNECTION), () =>
				{
					Singleton<AssetVersionManager>.Instance.RequestUpdateIndex(this.HandleAssetIndexUpdate);
				});
			}
		}

		private void ShowAlert(string message, Action onComplete)
		{
			var panel = panels.Show<PanelGeneralAlert>("GeneralAlertPanel", null, Panel.Layer.FRONTMOST);
			panel.OnOk += onComplete;
			panel.message = message;
		}

		// ========== subroutines

		private void LoadDef()
		{
			if (this.m_loadDefInvoked)
			{
				return;
			}
			m_loadDefInvoked = true;

			DefManager.MarkUninitialize();

			var versionManager = Singleton<AssetVersionManager>.Instance;

			// The loading-error handler is attached only for the initial load and is detached in
			// its completion callback.
			DefManager.OnCatchException += this.manager.HandleDefLoadingError;
			DefManager.Unload();
			DefManager.InitialLoad(() =>
			{
				DefManager.OnCatchException -= this.manager.HandleDefLoadingError;
			});

			SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DOWNLOADING));
		}

		private void Forward()
		{
			manager.playerPrefsModel.Apply(true);

			bool selfAccountAvailable = !String.IsNullOrEmpty(SingletonBehaviour<Main>.Instance.playerPrefsModel.token);
			if (selfAccountAvailable)
			{
				manager.State<Main>().Enter<PseudoOpeningState>();
			}
			else
			{
				manager.State<Main>().Enter<SwitchByAccountState>();
			}
		}

		// ============= Debug

		private void SetupEditorEnvironment()
		{
		}
	}
}
