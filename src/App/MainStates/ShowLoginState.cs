/*
 * Visits another user's city. Setup stores the target user, a visitor list and two flags. The
 * coroutine waits for the loading image, plays the airplane sound and fade, then requests the
 * official, rival or regular user view, checked in that order. Forward starts StartingState with
 * the matching login type. On error, visitors are discarded, the fade is undone, friend social
 * mode ends, and the state returns to the game.
 */
using System;
using System.Collections;
using President.Models;
using UnityEngine;
using Object = System.Object;

namespace President.App.MainStates
{
    public class ShowLoginState : LoginState
    {
        IUserRelationshipModel m_model;
		TemporaryVisitorList m_visitors;
		bool m_isOfficial;
		bool m_isRival;

		protected override SpriteRepresentation transportationImage
		{
			get
			{
				// Rival visits use a different airplane sprite during the loading fade.
				return m_isRival ? SpriteRepresentation.Common("AirPlane002") : base.transportationImage;
			}
		}

		public void Setup(IUserRelationshipModel model, TemporaryVisitorList visitors, bool isOfficial, bool isRival)
		{
			m_model = model;
			m_visitors = visitors;
			m_isOfficial = isOfficial;
			m_isRival = isRival;
		}

		protected override void EnterImpl()
		{
			StartCoroutine(Process());
		}

		IEnumerator Process()
		{
			yield return WaitLoadingImage();
			SoundManager.Instance.PlaySE("121_e_move_airplain", -1, 0, false);
			SingletonBehaviour<Fade>.Instance.OutOnPlane(true, GenerateLoadingContext(), transportationImage);
			if(m_isOfficial)
			{
				HttpManager.I.ShowOfficialUser(OnLogin, m_model.id);
			}
			else if (m_isRival)
			{
				HttpManager.I.ShowRivalUser(OnLogin, m_model.id);
			}
			else
			{
				// Only the regular user request also sends the area id.
				HttpManager.I.ShowUser(OnLogin, m_model.id, m_model.areaId);
			}
		}

		protected override void Forward()
		{
			var loginType = m_isRival ? StartingState.LoginType.RivalCity : StartingState.LoginType.ShowUser;
			manager.State<Main>().Enter<StartingState>((s) => s.Setup(loginType, m_visitors, true));
		}

		protected override void OnCompleteError(bool flag, global::President.Error error)
		{
			m_visitors.Discard();
			SingletonBehaviour<Fade>.Instance.In();
			Session.current.DisconnectFriendSocialMode();
			Enter<InGameState>();
		}
    }
}
