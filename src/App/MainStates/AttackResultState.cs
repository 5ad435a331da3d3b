/*
 * Finishes an attack. It records the total damage and whether the current user has any attackable
 * head-office building left, then cleans up the attacker controller and disposes the session. In a
 * pseudo session, the scene's completion action runs locally for the login user and a tutorial
 * reward is shown. Otherwise the finish is reported to the server and its reply is shown. The
 * result panel's OK pops the sound stack and returns to single play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using President.Models;
using President.Binders;
using President.Models.Apis;
using President.Models.Defs;
using President.Networking;
using President.Tweening;

using President.Grid;
using President.ViewModels;
using President.Views;
using President.Tutorial;

using BindingContext = President.Binders.BindingContext;

namespace President.App.MainStates
{
	public class AttackResultState : PlayingState
	{
		private AttackResultViewModel m_viewModel;
		private int m_attackedCount;
		private int m_buildingCountMax;
		private bool m_isAttackedHeadOffice;
		
		#region overrides
		
		protected override void EnterImpl()
		{
			Native.TrackAdjustAttackOtherCities();
			StartCoroutine(Process());
		}
		
		protected override void LeaveImpl() {

			// Only pseudo sessions unset the default time provider when this state is left.
			if (Session.current.isPseudo) {
				TimeProvider.UnsetDefaultProvider();
			}
		}
		
		#endregion
		
		private PseudoAttackLoginModel login {
			get { return Session.current.sourceLoginModel as PseudoAttackLoginModel; }
		}
		
		private IEnumerator Process()
		{
			// These values are captured before CleanUp and session Dispose run just below.
			m_attackedCount = Singleton<AttackerController>.I.totalDamage;
			m_buildingCountMax = 100;
			// True when the current user has no attackable building of the head-office type left.
			m_isAttackedHeadOffice = !Session.current.buildings.attackables[Session.current.user].HasAttackableBuildings(AttackerAttackableTypes.HEAD_OFFICE);
			
			Singleton<AttackerController>.I.CleanUp();
			Session.current.Dispose();
			
			if (Session.current.isPseudo) {
				
				var scene = login.scene;
				var user = SingletonBehaviour<Main>.Instance.loginUserModel;
				// The login user is pushed so the completion action is dispatched and awaited on
				// that user's executor. Popping it afterwards restores the previous current user.
				Session.current.PushUser(user);
				
				// Wait for actions complete
				UserActionExecutions.Execute(SingletonBehaviour<Main>.Instance.loginUserModel, new CompleteSceneAction(scene));
				yield return StartCoroutine(Session.current.user.executor.WaitForActionsComplete());
				
				Session.current.PopUser();
				
				ShowPanel(AttackFinishModel.CreateTutorialReward(scene, m_buildingCountMax));
				
			} else {
				// Wait for actions complete
				lockerControllers.Lock(PanelBase.GlobalLock);
				lockerControllers.Lock(Fade.Instance.VisibleConnectingLock);
				// The global and connecting locks taken above stay on while queued actions finish.
				// They are released in reverse order before the finish API call.
				yield return StartCoroutine(Session.current.executor.WaitForActionsComplete());
				lockerControllers.Unlock(Fade.Instance.VisibleConnectingLock);
				lockerControllers.Unlock(PanelBase.GlobalLock);

				var api = new AttackFinish(Session.current.userAttackId, m_buildingCountMax, m_attackedCount, m_isAttackedHeadOffice);
				this.ProcessApi<AttackFinishModel>(api, model => ShowPanel(model));

			}
		}
		
		public void ShowPanel(AttackFinishModel model)
		{
			// The attackable count on the model is overwritten with the fixed maximum of 100
			// before binding, on both the pseudo and server paths.
			model.attackableCount = m_buildingCountMax;

			//Play Loopsound
			Singleton<SoundManager>.I.Push();

			m_viewModel = new AttackResultViewModel(model);
			m_viewModel.OnOk += GoHome;
			var panel =panels.Show<PanelAttackResult>("AttackResultPanel", m_viewModel);
			
			panel.SetStars(model.stars);
			m_basePanel = panel;
		}
		
		public void GoHome()
		{
			// Pops the sound state pushed in ShowPanel before leaving for single play.
			Singleton<SoundManager>.I.Pop();
			GoToSingle();
		}
	}
}
