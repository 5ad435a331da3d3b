using System.Collections.Generic;
using President.Models;
using President.Models.Apis;
using President.Networking;

namespace President.App.MainStates
{
	/// <summary>
	/// Opens the social channel of a city before it is shown: binds to the city's social play,
	/// connects the realtime channel and joins it, which gives the visitors now in the city.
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

			new PrepareSocial(userId, GetVisitCittyAreaId()).Request((Error e, MsgSocialSettingModel setting) => {
				if (!isActiveState) return;
				if (e.hasError) {
					Forward(false, e);
					return;
				}
				if (setting.visitors != null) {
					m_visitors = setting.visitors;
				}

				multi.Use(MultiPlayManager.Usage.SOCIAL, connectError => {
					if (!isActiveState) return;
					if (connectError.hasError) {
						Forward(false, connectError);
						return;
					}
					Join(userId);
				});
			});
		}

		void Join(int userId)
		{
			// A rival city has no friends to meet, so its visitors are NPCs.
			new JoinSocial(userId, IsConnectRivalCity()).Request((Error e, List<VisitorModel> visitors) => {
				if (!isActiveState) return;
				if (e.hasError) {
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
