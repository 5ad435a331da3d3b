/*
 * Runs the level-up sequence for the LevelDef given to Setup. EnterImpl locks building selection
 * and hides the construct button. For a level tied to a mission, it also locks input and
 * force-unlocks the coin, bcoin and gold displays. Process then waits for a talking character,
 * plays a delayed jingle, marks the level's store buildings as new, and waits while the level-up
 * panel exists. It may ask for a review and then enters InGameState. LeaveImpl undoes each change,
 * using the flags recorded on entry.
 */
using System.Linq;
using System.Collections;
using President.Models;
using President.ViewModels;
using President.TalkChara;
using President.Tutorial;
using President.Models.Defs;
using President.Grid;
using UnityEngine;

namespace President.App.MainStates
{
	/// <summary>
	/// Level up state.
	/// </summary>
	public class LevelUpState : PlayingState
	{
		PlayerLevelupPanel panel;
		LevelDef m_level;
		
		/// <summary>
		/// Setup the specified level.
		/// </summary>
		/// <param name="level">Level.</param>
		public void Setup (LevelDef level)
		{
			m_level = level;
		}

		/// <summary>
		/// This is the delay in seconds between SoundManager.Push and the jingle. The matching Pop
		/// is scheduled 4 seconds after Push, so the jingle starts well before it.
		/// </summary>
		float m_delaySound = 0.8f;
		Character character;
		bool isHideConstructButton;
		bool isForceUnlock;

		/// <summary>
		/// Enters the impl.
		/// </summary>
		protected override void EnterImpl ()
		{
			base.EnterImpl ();

			Native.TrackAdjustCompletionMileStoneLevel(m_level.id);

			// A missionId of 0 leaves isForceUnlock as it was, so input stays unlocked and the
			// currency displays keep their normal visibility.
			if (m_level.missionId != 0)
			{
				isForceUnlock = true;
			}

			if (isForceUnlock)
			{
				GameUI.Instance.LockInput();
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = true;
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = true;
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.GOLD).forceUnlocked = true;
			}

			if (GameUI.Instance.ConstructButton.gameObject.activeSelf)
			{
				GameUI.Instance.ConstructButton.gameObject.SetActive(false);
				// The flag is recorded so that LeaveImpl reactivates the button only when this
				// state was the one that hid it.
				isHideConstructButton = true;
			}

			GridInput.Instance.UnselectBuilding();
			GridFacade.Instance.features[FeatureType.SELECT_BUILDING].Lock();

			StartCoroutine(Process());
		}

		/// <summary>
		/// Leaves the implement.
		/// </summary>
		protected override void LeaveImpl ()
		{
			Session.current.user.UpdateEffectiveLevel();
			if (isHideConstructButton)
			{
				GameUI.Instance.ConstructButton.gameObject.SetActive(true);
			}

			// This destroys the character that Process created under the same id, 100.
			Tutorial.TutorialController.Instance.DestroyCharacter(100);
			base.LeaveImpl();

			if (isForceUnlock)
			{
				GameUI.Instance.UnlockInput();
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.COIN).forceUnlocked = false;
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.BCOIN).forceUnlocked = false;
				GameUI.Instance.GetVisibilityController(GameUIElement.Behaviour.GOLD).forceUnlocked = false;
			}
			GridFacade.Instance.features[FeatureType.SELECT_BUILDING].Unlock();
		}

		/// <summary>
		/// Process this instance.
		/// </summary>
		private IEnumerator Process()
		{
			bool isCompleteCharacterCreate = false;
			SingletonBehaviour<TutorialController>.Instance.CreateCharacter((MessagePresenter)m_level.person, 100,
			                      character =>
			             {
				this.character = character;
				character.gameObject.SetActive(false);
				isCompleteCharacterCreate = true;
			}
			);

			// The creation callback may run on a later frame, so this loop polls the flag once per
			// frame before any sound or panel work starts.
			while(!isCompleteCharacterCreate)
			{
				yield return null;
			}

			SoundManager.I.Push();

			UnityUtils.InvokeAfterSeconds(manager, m_delaySound,
			                              () => { SoundManager.I.PlaySE("006_jingle_city_rankup"); });

			// Each store building defined for this level is cast to IStoreItem, so the new-items
			// list is reset to exactly that set.
			var newBuildings = (from building in StoreBuildingDef.Get(m_level) select (IStoreItem)building);
			SingletonBehaviour<Main>.Instance.playerPrefsModel.newStoreItems.Reset(newBuildings);

			UnityUtils.InvokeAfterSeconds(manager, 4.0f, () => { SoundManager.I.Pop(); });
			LayerManager.Instance.Push<LayerManager.GUI>();
			panel = GameUI.Instance.ShowPlayerLevelup( m_level, character );
			// A destroyed Unity object compares as false, so this waits one frame at a time until
			// the level-up panel is gone.
			while(panel)
			{
				yield return 0;
			}

			if (ShouldShowReview())
			{
				Panel reviewPanel 
					=GameUI.Instance.ShowReviewPanel("review", AcceptReview, LaterReview, NeverReview);
				panels.Manage(reviewPanel);
				// All three review callbacks set m_reviewed, and any one of them ends this wait.
				while(!m_reviewed)
				{
					yield return 0;
				}

				panels.Hide(reviewPanel);
			}

			// This pops the GUI layer pushed before the level-up panel, after any review panel has
			// been hidden.
			LayerManager.Instance.Pop();
			Enter<InGameState>();
		}

		bool m_reviewed;

		private void AcceptReview()
		{
			// Like NeverReview, this saves dontShowReview so that later level-ups skip the prompt.
			// It then opens the store URL.
			SingletonBehaviour<Main>.Instance.playerPrefsModel.dontShowReview = true;
			SingletonBehaviour<Main>.Instance.playerPrefsModel.Save();
			Application.OpenURL(Env.StoreUrl);

			m_reviewed = true;
		}

		private void LaterReview()
		{
			m_reviewed = true;
		}

		private void NeverReview()
		{
			SingletonBehaviour<Main>.Instance.playerPrefsModel.dontShowReview = true;
			SingletonBehaviour<Main>.Instance.playerPrefsModel.Save();
			m_reviewed = true;
		}

		/// <summary>
		/// The prompt shows only when the player has not opted out, total play days reach
		/// requestReviewPlayDays, and the level's value is listed in requestReviewLevel. For
		/// example, 3 play days against a threshold of 5 returns false before the level list is
		/// checked.
		/// </summary>
		private bool ShouldShowReview()
		{
			if (SingletonBehaviour<Main>.Instance.playerPrefsModel.dontShowReview)
			{
				return false;
			}

			if (Session.current.totalPlayDayCount < Models.Defs.ConstantsDef.Instance.requestReviewPlayDays)
			{
				return false;
			}
			
			return Models.Defs.ConstantsDef.Instance.requestReviewLevel.Any(x => x == m_level.value);
		}

		private string GetCharacterPath( MessagePresenter mp )
		{
			switch( mp )
			{
			case MessagePresenter.PENNY:
				return "Elizabeth_test";
			case MessagePresenter.TALKMAN:
				return "Talkman";
			case MessagePresenter.BILLBANKS:
				return "BB";
			default: 
				return string.Empty;
			}
		}
	}
}
