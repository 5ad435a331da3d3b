using System.Collections.Generic;
using President.Models;
using President.Models.Apis;
using President.Networking;

namespace President.App.MainStates
{
	/// <summary>
	/// Opens the social channel of a city before it is shown: connects the realtime channel to the
	/// city's social play and joins it, which gives the visitors now in the city.
	/// Subclasses name the city and decide where to go with the result.
	/// </summary>
	public abstract class FriendConnectingState : PlayingState
	{
		protected List<VisitorModel> m_visitors;

		protected abstract int GetVisitCittyUserId();
		protected abstract int GetVisitCittyAreaId();
		protected abstract bool IsConnectRivalCity();

		/// <summary>
		/// Called once with the result. On success m_visitors holds the visitors.
		/// </summary>
		protected abstract void Forward(bool ready, Error error);

		protected override void EnterImpl()
		{
			var userId = GetVisitCittyUserId();
			m_visitors = new List<VisitorModel>();

			// The realtime channel binds to the city's social play itself, from these ids.
			multi.socialUserId = userId;
			multi.socialAreaId = GetVisitCittyAreaId();
			multi.Use(MultiPlayManager.Usage.SOCIAL, error => {
				if (!isActiveState) return;
				if (error.hasError) {
					Forward(false, error);
					return;
				}
				var setting = multi.setting as MsgSocialSettingModel;
				if (setting != null && setting.visitors != null) {
					m_visitors = setting.visitors;
				}
				Join(userId);
			});
		}

		void Join(int userId)
		{
			// A rival city has no friends to meet, so its visitors are NPCs.
			new JoinSocial(userId, IsConnectRivalCity()).Request((Error e, List<VisitorModel> visitors) => {
				if (!isActiveState) return;
				if (e.hasError) {
					// The channel is of no use without joining the room.
					multi.Release();
					Forward(false, e);
					return;
				}
				if (visitors != null) {
					m_visitors = visitors;
				}
				Forward(true, null);
			});
		}
	}
}
