using President.Models;

namespace President.App.MainStates
{
	/// <summary>
	/// Follows or unfollows the owner of the city being viewed, tells the player the result and
	/// returns to the city.
	/// </summary>
	public class FollowingState : PlayingState
	{
		bool m_follow;

		/// <summary>
		/// Call before entering: true follows, false unfollows.
		/// </summary>
		public void SetUp(bool follow)
		{
			m_follow = follow;
		}

		protected override void EnterImpl()
		{
			var follow = m_follow;
			var name = gameViewModel.ownerName;
			lockerControllers.Lock(PanelBase.GlobalLock);

			UserRelationshipModel.SetFollow(Session.current.self.id, follow, model => {
				lockerControllers.Unlock(PanelBase.GlobalLock);
				if (!isActiveState) return;

				// The HUD shows the new state at once, without reloading the friend's login data.
				gameViewModel.isFollowedVisiable = follow;
				gameViewModel.SetDirty();

				var message = GameString.GetString(follow ? Message.Common_msg.FOLLOW_ON : Message.Common_msg.FOLLOW_OFF);
				panels.Manage(gameUI.ShowAlertDialog(string.Format(message, name), Back));
			});
		}

		/// <summary>
		/// A failed request is reported by the request layer; after its dialog the city is shown
		/// again.
		/// </summary>
		protected override void HandleError(Error error)
		{
			base.HandleError(error);
			Back();
		}

		public override void OnBack()
		{
		}

		void Back()
		{
			Enter<InGameState>();
		}
	}
}
