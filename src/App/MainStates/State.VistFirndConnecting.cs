/*
 * Connects to another user's city before showing it. SetUserModel must run before entering: it
 * stores the target and points API requests at the target's region. EnterImpl puts back the user's
 * own login model, locks input and UI, and then runs the base connection. Official cities skip
 * that connection. Forward either moves on to ShowLoginState or, on error, restores the saved
 * region and returns to InGameState.
 */
using UnityEngine;
using President.Networking;
using President.Models;
using System.Collections.Generic;

namespace President.App.MainStates {
	public class VisitFriendConnectionState : FriendConnectingState {
		protected IUserRelationshipModel m_user;
		protected int m_userAreaId;
		protected bool m_isOfficial;
		protected bool m_isRival;

		protected override int GetVisitCittyUserId()
		{
			return m_user.id;
		}
		
		protected override bool IsConnectRivalCity()
		{
			return m_isRival;
		}
		
		protected override int GetVisitCittyAreaId()
		{
			return m_user.areaId;
		}

		/// <summary>
		/// Switching cityRegion here means every request after this call goes to the target's
		/// region, until Forward resets it on failure.
		/// </summary>
		public void SetUserModel(IUserRelationshipModel model, bool isOfficial = false, bool isRival = false)
		{
			m_user = model;
			m_isOfficial = isOfficial;
			m_isRival = isRival;
			// 表示先リージョンで通信したいので、遷移前のリージョンで通信しないようにする
			SingletonBehaviour<ApiRequester>.Instance.cityRegion = model.region;
		}
		
		protected override void EnterImpl() 
		{
			if (!Session.current.isMyCity) {
				// ログインユーザーモデルを、自分の街のものに戻す
				SingletonBehaviour<Main>.Instance.UpdateLoginUserModel(Session.current.user);
			}

			if (Session.current.executor is SocialActionExecutor && Session.current.numExecutors >= 2) {
				// ソーシャルエグゼキュータに切り替えるため、フレンドエグゼキュータの切断を予約
				Session.current.DisconnectFriendSocialMode();
			}
			
			SingletonBehaviour<President.Grid.GridInput>.Instance.Lock();
			lockerControllers.Lock(GameUI.Instance.visibilityLocker);
			lockerControllers.Lock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);

			// Official cities skip the base connection: the visitor list is empty and Forward runs
			// at once as a success.
			if(! m_isOfficial){
				base.EnterImpl();
			} else {
				m_visitors = new List<VisitorModel>();
				Forward(true, null);
			}
		}
		
		protected override void LeaveImpl ()
		{
			base.LeaveImpl ();
			// Grid input is unlocked only after the base leave logic has run.
			SingletonBehaviour<President.Grid.GridInput>.Instance.Unlock();
		}

		protected override void Forward(bool ready, Error error)
		{
			lockerControllers.Unlock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);

			if(ready)
			{
				manager.State<Main>().Enter<ShowLoginState>(s => {
					s.Setup(m_user, new TemporaryVisitorList(m_visitors), m_isOfficial, m_isRival);
				});
			} else {
				// A failed visit resets the API region to the saved preference, undoing
				// SetUserModel.
				PlayerPrefsModel prefs = SingletonBehaviour<Main>.Instance.playerPrefsModel;
				SingletonBehaviour<ApiRequester>.Instance.cityRegion = prefs.region;
				
				GameUI.Instance.ShowAlertDialog(error, () => {
					manager.State<Main>().Enter<InGameState>();
				});
			}
		}
	}

			
}
