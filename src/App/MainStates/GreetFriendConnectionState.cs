/*
 * Visits the player's own city (own id and area, never a rival) through the friend-connecting
 * flow, and returns to InGameState whether or not the connection is ready.
 */
using UnityEngine;
using President.Models;

namespace President.App.MainStates
{
	public class GreetFriendConnectionState : FriendConnectingState 
	{
		protected override int GetVisitCittyUserId ()
		{
			return Session.current.self.id;
		}

		protected override bool IsConnectRivalCity ()
		{
			return false;
		}

		protected override int GetVisitCittyAreaId ()
		{
			return Session.current.self.areaId;
		}

		/// <summary>
		/// When not ready, friend social mode is disconnected first. When ready, visitor status
		/// comes from m_visitors and a SocialActionExecutor is pushed before entering.
		/// </summary>
		protected override void Forward(bool ready, Error error)
		{
			if (!ready)
			{
				Session.current.DisconnectFriendSocialMode();
				StateExtensions.State<Main> (manager).Enter<InGameState> ();
				return;
			}

			Session.current.UpdateVisitorStatus(m_visitors);
			Session.current.Push(new Networking.SocialActionExecutor(Session.current));
			StateExtensions.State<Main> (manager).Enter<InGameState> ();
		}
	}
}
