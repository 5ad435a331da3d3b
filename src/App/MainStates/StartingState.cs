/*
 * Runs the loading sequence that follows a login choice, then hands control to the play state that
 * matches the login type. Setup stores the login type, the division and fade flags, and optionally
 * a visitor list, before the state is entered; EnterImpl then locks UI visibility and starts
 * Process. Process locks the panel manager, runs the manager setup routine chosen by
 * GetSetupMethod and waits for its completion callback. It then optionally downloads assets,
 * applies environment colours and calls Forward. Forward's coroutine waits for the login bonus in
 * Single mode, unlocks panels, starts the grid, enters the next state and starts music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Views;
using President.Grid;
using President.Models.Defs;
using President.ViewModels;
using Stopwatch = System.Diagnostics.Stopwatch;
using President.Tutorial;
using President.Networking;
using President.Assets;

namespace President.App.MainStates
{
	public class StartingState : Base
	{
		/// <summary>
		/// Chooses which manager setup routine runs, which state follows and which music plays;
		/// ShowUser and RivalCity share a setup routine but differ in the next state and the music.
		/// </summary>
		public enum LoginType
		{
			Single,
			Multi,
			ShowUser,
			PseudoMulti,
			RivalCity,
			PseudoRivalCity,
			BetMulti,
			Replay
		}

		public LoginType Type
		{
			get;
			private set;
		}

		/// <summary>
		/// True while this state holds the PanelManager lock; Process sets it and _Forward clears
		/// it, so LeaveImpl unlocks only if the state is left before _Forward has released the
		/// lock.
		/// </summary>
		bool m_locked = false;
		/// <summary>
		/// When true, ProcessDevided receives 5 instead of 0.264f, and the end of Process takes the
		/// camera and initialize-effect path instead of the fade path.
		/// </summary>
		bool m_dontDevide;
		bool m_fade;
		/// <summary>
		/// Set only through the second Setup overload and read only in the ShowUser branch of
		/// _Forward.
		/// </summary>
		President.Models.TemporaryVisitorList m_visitors;

		public void Setup(LoginType type, bool dontDevide, bool fade)
		{
			Type = type;
			m_dontDevide = dontDevide;
			m_fade = fade;
		}

		/// <summary>
		/// Delegates with dontDevide false, so this overload always ends Process on the fade path.
		/// </summary>
		public void Setup(LoginType type, President.Models.TemporaryVisitorList visitors, bool fade)
		{
			m_visitors = visitors;
			Setup(type, false, fade);
		}

		protected override void EnterImpl()
		{
			lockerControllers.Lock(GameUI.Instance.visibilityLocker);
			StartCoroutine(Process());
		}

		/// <summary>
		/// Resets the screen effect depth on every exit, and releases the panel lock only when
		/// m_locked shows it is still held.
		/// </summary>
		protected override void LeaveImpl()
		{
			SingletonBehaviour<GridCamera>.Instance.ScreenEffect.SetDepthDefault();
			if (m_locked) {
				SingletonBehaviour<PanelManager>.Instance.Unlock();
			}
		}

		public override void OnBack()
		{
		}

		/// <summary>
		/// Returns a manager coroutine factory that takes a completion callback; a value outside
		/// the switch throws InvalidOperationException.
		/// </summary>
		System.Func<System.Action, IEnumerator> GetSetupMethod(LoginType type)
		{
			switch (type) {
				case LoginType.Multi      : return manager.MultiSetup;
				case LoginType.Single     : return manager.Setup;
				case LoginType.PseudoMulti: return manager.PseudoMultiSetup;
				case LoginType.ShowUser   :
				case LoginType.RivalCity  : return manager.ShowUserSetup;
				case LoginType.PseudoRivalCity: return manager.ShowPseudoRivalCitySetup;
				case LoginType.BetMulti   : return manager.BetMultiSetup;
				case LoginType.Replay    : return manager.ReplaySetup;
			}

			throw new System.InvalidOperationException();
		}

		IEnumerator Process()
		{
			SingletonBehaviour<PanelManager>.Instance.Lock();
			m_locked = true;

			if (Singleton<LODManager>.Instance.isLowerDevice) {
				System.GC.Collect();
			}

			// When no fade plane is valid, the fade shows a loading message and takes its progress
			// from Main's starting context.
			if (!SingletonBehaviour<Fade>.Instance.IsPlaneValid) {
				SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DATALOADING));
				SingletonBehaviour<Fade>.Instance.SetProgress(SingletonBehaviour<Main>.Instance.GenerateStartingContext());
			}

			// The setup routine must invoke this callback to set finished; the loop below polls
			// the flag each frame, and Process does not advance until it is set.
			var finished = false;
			manager.ProcessDevided(
				GetSetupMethod(Type)(() => { finished = true; }),
				m_dontDevide ? 5 : 0.264f
			);

			for (;!finished;) { yield return 0; }

			// Without the agreement flag, the asset pre-download runs to completion before Process
			// continues.
			if (!manager.playerPrefsModel.agreement) {
				yield return StartCoroutine(TryDownload());
			}


			PlayerPrefsModel playerPrefsModel = SingletonBehaviour<Main>.Instance.playerPrefsModel;
			// The login states set preloadCityBundles; it is cleared and saved before the download
			// starts, so each time the flag is set the bundle preload runs once.
			if (playerPrefsModel.preloadCityBundles)
			{
				SingletonBehaviour<Main>.Instance.CleanupMemory();
				playerPrefsModel.preloadCityBundles = false;
				playerPrefsModel.Save();
				AssetPreDownloader.PreDownloadBuildings(Session.current.buildings);
				SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DOWNLOADING));
				SingletonBehaviour<Fade>.Instance.SetProgress(AssetPreDownloader.progresses);
				while (AssetPreDownloader.isLoading)
				{
					yield return null;
				}
				AssetPreDownloader.Reset();
			}

			SetupColors();

			SingletonBehaviour<Main>.Instance.CleanupMemory();

			// The login bonus request starts here so that it overlaps the remaining steps;
			// _Forward waits for its response.
			if (Type == LoginType.Single) {
				PrefetchLoginBonus();
			}

			if (m_dontDevide) {
				// New users go through the grid's initialize effect, which is given Forward to
				// call; other users get an immediate fade-in and a camera move and zoom to their
				// position, then Forward runs at once.
				if(manager.isNewUser) {
					StartCoroutine(SingletonBehaviour<GridFacade>.Instance.StartInitializeEffect(Forward));
				} else {
					if (SingletonBehaviour<Fade>.Instance.isEnabled) {
						SingletonBehaviour<Fade>.Instance.InImmediate();
					}
					SingletonBehaviour<GridCamera>.Instance.MoveTo(InitializeEffect.GetCameraPosition(Session.current.user));
					SingletonBehaviour<GridCamera>.Instance.ZoomTo(230);
					Forward();
				}
			} else {
				if (m_fade)
					SingletonBehaviour<Fade>.Instance.In();

				Forward();
			}
		}

		/// <summary>
		/// The HttpManager callback writes these three fields; _Forward polls m_loginBonusReceived
		/// in Single mode and passes the error and model on to LoginBonusState.
		/// </summary>
		bool m_loginBonusReceived = false;
		Error m_loginBonusError;
		LoginBonusModel m_loginBonus;
		void PrefetchLoginBonus()
		{
			Singleton<HttpManager>.I.LoginBonus((Error e, LoginBonusModel lb) => {
				m_loginBonusReceived = true;
				m_loginBonusError = e;
				m_loginBonus = lb;
			});
		}

		/// <summary>
		/// Follows the same download, progress and wait pattern as the bundle preload in Process,
		/// but for mission icons and the ConstantsDef pre-download level.
		/// </summary>
		IEnumerator TryDownload()
		{
			SingletonBehaviour<Main>.Instance.CleanupMemory();

			President.Assets.AssetPreDownloader.PreDownloadMissionIcons(true);
			President.Assets.AssetPreDownloader.Download(ConstantsDef.Instance.preDownloadLevel, false);
			SingletonBehaviour<Fade>.Instance.SetString(GameString.GetString(Message.Common_msg.LOADING_DOWNLOADING));
			SingletonBehaviour<Fade>.Instance.SetProgress(President.Assets.AssetPreDownloader.progresses);
			while(President.Assets.AssetPreDownloader.isLoading)
			{
				yield return null;
			}
			President.Assets.AssetPreDownloader.Reset();
		}

		/// <summary>
		/// Copies the base, additive and mono values for the normal, road and background colours
		/// from ConstantsDef onto the grid's GlobalEnvironmentColor component.
		/// </summary>
		void SetupColors()
		{
			var color = SingletonBehaviour<GridFacade>.Instance.GetComponent<GlobalEnvironmentColor>();
			var settings = ConstantsDef.Instance.colorSettings;

			color.normalColor = settings.normalColor.color;
			color.normalColorAdd = settings.normalColorAdd.color;
			color.normalColorMono = settings.normalColorMono;
			color.roadColor = settings.roadColor.color;
			color.roadColorAdd = settings.roadColorAdd.color;
			color.roadColorMono = settings.roadColorMono;
			color.bgColor = settings.bgColor.color;
			color.bgColorAdd = settings.bgColorAdd.color;
			color.bgColorMono = settings.bgColorMono;
		}

		void Forward()
		{
			StartCoroutine(_Forward());
		}

		IEnumerator _Forward()
		{
			// Only Single waits here; the loop ends only once the login bonus callback has run.
			while (!m_loginBonusReceived && Type == LoginType.Single) {
				yield return 0;
			}

			// Adds the RebootManager component only when the manager object does not already have
			// one.
			if (manager.gameObject.GetComponent<RebootManager>() == null) {
				manager.gameObject.AddComponent<RebootManager>();
			}

			SingletonBehaviour<PanelManager>.Instance.Unlock();
			m_locked = false;
			SingletonBehaviour<GridFacade>.Instance.StartNormal();

			if (Session.current.instructions != null) {
				SingletonBehaviour<TutorialController>.Instance.ExecuteTutorial(Session.current.instructions);
			}

			// Multi and PseudoMulti both go to PvPStartState; Single hands the bonus result to
			// LoginBonusState and locks its UI visibility; ShowUser applies and then discards the
			// visitor list; RivalCity and PseudoRivalCity reach InGameState through default.
			switch (Type) {
				case LoginType.Replay:
					manager.State<Main>().Enter<ReplayState>();
					break;
				case LoginType.BetMulti:
					manager.State<Main>().Enter<BetMultiState>();
					break;
				case LoginType.Single:
					manager.State<Main>().Enter<LoginBonusState>(
						x => {
							x.Setup(m_loginBonus, m_loginBonusError);
							x.lockerControllers.Lock(GameUI.Instance.visibilityLocker);
					});
					break;
				case LoginType.Multi :
					manager.State<Main>().Enter<PvPStartState>();
					break;
				case LoginType.PseudoMulti:
					manager.State<Main>().Enter<PvPStartState>();
					break;
				case LoginType.ShowUser    :
					m_visitors.ApplyVisitors();
					m_visitors.Discard();
					manager.State<Main>().Enter<InGameState>();
					break;
				default        :
					manager.State<Main>().Enter<InGameState>();
					break;
			}

			ToggleFriendMessageLog();
			StartBGM();
			Singleton<PurchaseListManager>.I.SetListData();

		}

		void ToggleFriendMessageLog()
		{
			// Gives the current session to every FriendMessageLog found in the scene.
			var friendMsgLog = FindObjectsOfType(typeof(FriendMessageLog));
			foreach(Object obj in friendMsgLog)
			{
				(obj as FriendMessageLog).SetSession(Session.current);
			}
		}
		/// <summary>
		/// Stops all sounds, then picks music by type: Single and ShowUser use the login user's
		/// area sound list, or two fallback tracks when that list is empty; multi types choose a
		/// track by team mode; RivalCity, PseudoRivalCity and Replay share one track; BetMulti
		/// starts no music.
		/// </summary>
		void StartBGM()
		{
			Singleton<SoundManager>.I.StopAll();
			if ( Type == LoginType.Single || Type == LoginType.ShowUser)
			{
				if(loginUser.area.def.soundFileNames.IsNullOrEmpty())
				{
					Singleton<SoundManager>.I.PlayBGM("noize", 1);
					Singleton<SoundManager>.I.PlayBGM("bgm_ingame", 1);
				}
				else
				{
					foreach(var name in loginUser.area.def.soundFileNames)
					{
						Singleton<SoundManager>.I.PlayBGM(name, 1);
					}
				}
			}
			else if ( Type == LoginType.Multi || Type == LoginType.PseudoMulti)
			{
				if (Session.current.isTeamMulti)
					Singleton<SoundManager>.I.PlayBGM("PvP_Battle_Team_BGM1", 1);
				else
					Singleton<SoundManager>.I.PlayBGM("PvP_Battle_02_NoPerc_take02", 1);
			}
			else if ( Type == LoginType.RivalCity || Type == LoginType.PseudoRivalCity || Type == LoginType.Replay )
			{
				Singleton<SoundManager>.I.PlayBGM("1015_bgm_attack", 1);
			}
		}
	}
}
