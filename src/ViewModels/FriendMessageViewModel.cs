/*
 * Shows one friend chat message and its sender's relationship controls. Text and flags come from
 * the message model, while follow, block and blocked state live in the shared log view model,
 * keyed by the message's user id. Follow and block actions update that shared state first and then
 * send the server request, ignoring its reply.
 */
using System;
using President.Grid;
using President.Models;
using Message;

namespace President.ViewModels
{
	public class FriendMessageViewModel : ViewModel
	{
		FriendMessageModel m_model;
		FriendMessageLogViewModel m_listModel;
		bool m_isBusy;

		public FriendMessageViewModel(FriendMessageLogViewModel listModel, FriendMessageModel model)
		{
			m_listModel = listModel;
			m_model = model;
			// Re-renders once the model finishes loading.
			m_model.OnCompleteLoad += SetDirty;
		}

		public bool followView { get; private set; }
		public bool isBusy { get { return m_isBusy || isBlocked; } } //isBlockedでやるのは微妙だけどなんとなくこうする
		public bool isFollowing { get { return m_listModel.GetIsFollowing(id); } }
		public bool isBlocking { get { return m_listModel.GetIsBlocking(id); } }
		bool isBlocked { get { return m_listModel.GetIsBlocked(id); } }
		public bool isSystem { get { return m_model.isSystem; } }
		public bool self { get { return m_model.self; } }
		public string name { get { return m_model.name; } }
		public string message { get { return m_model.massage; } }
		public bool isMale { get { return m_model.isMale; } }
		public Visitor visitor { get { return m_model.visitor; } }
		public bool isRead { get { return m_model.isRead; } set { m_model.isRead = value; } }
		public bool isPlaceholder { get { return m_model.isPlaceholder; } }
		public int id { get { return m_model.id; } }

		public string beforeTime
		{
			get
			{
				// Counts the whole minutes since the message. Under an hour it shows minutes;
				// otherwise it shows floored hours, so 135 minutes shows 2.
				var diffMin = (int)(DateTime.Now - m_model.date).TotalMinutes;
				if(diffMin < 60) {
					return string.Format(GameString.GetString(Message.Common_msg.CHAT_BEFORE_TIME_MIN), diffMin);
				}

				var diffHour = diffMin / 60;
				return string.Format(GameString.GetString(Message.Common_msg.CHAT_BEFORE_TIME_HOUR), diffHour);
			}
		}

		public DateTime time { get { return m_model.date; } }

		public void OnFollow()
		{
			// The local state changes before the request, so the button flips at once; the server
			// result is not checked.
			m_listModel.Follow(id, true);
			UserRelationshipModel.SetFollow(id, true, mode => { });
			SetDirty();
		}

		public void OnUnfollow()
		{
			m_listModel.Follow(id, false);
			UserRelationshipModel.SetFollow(id, false, mode => { });
			SetDirty();
		}

		public void OnBlock()
		{
			m_listModel.Block(id, true);
			var request = new Models.Apis.Block(id);
			request.Request((m, e) => { });
			SetDirty();
		}

		public void OnUnblock()
		{
			m_listModel.Block(id, false);
			var request = new Models.Apis.CancelBlock(id);
			request.Request((m, e) => { });
			SetDirty();
		}

		public void ToggleFollowView()
		{
			followView = !followView;

			// Opening the follow view marks the item busy until the status callback for this user
			// returns. Closing it just re-renders.
			if(followView) {
				m_isBusy = true;
				m_listModel.GetStatus(id, (follow, block, blocked) => {
					m_isBusy = false;
					SetDirty();
				});
			}

			SetDirty();
		}
	}


}
