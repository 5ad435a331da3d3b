using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Apis;

namespace President.ViewModels
{
	/// <summary>
	/// チャットの記録 ViewModel。届いた発言と、入力中の人の仮の行を持ち、発言した人のフォローと
	/// ブロックの状態を覚えておく
	/// </summary>
	public class FriendMessageLogViewModel : ViewModel
	{
		/// <summary>
		/// How long a typing placeholder stays when its writer never finishes.
		/// </summary>
		static readonly TimeSpan PLACEHOLDER_LIFETIME = TimeSpan.FromSeconds(30);

		readonly List<FriendMessageViewModel> m_messages = new List<FriendMessageViewModel>();
		readonly Dictionary<int, bool> m_following = new Dictionary<int, bool>();
		readonly Dictionary<int, bool> m_blocking = new Dictionary<int, bool>();
		readonly Dictionary<int, bool> m_blocked = new Dictionary<int, bool>();
		bool m_isOpened;

		/// <summary>
		/// 絵文字を押した (引数は押したアイコンの GameObject)
		/// </summary>
		public event CommandWithArg OnTapIcon = (_) => { };

		public event Command OnOpenTab = () => { };
		public event Command OnCloseTab = () => { };

		public FriendMessageLogViewModel()
		{
		}

		public FriendMessageLogViewModel(List<ChatMessage> messages)
		{
			Add(messages.Select(m => new FriendMessageModel(m, Session.current)));
		}

		/// <summary>
		/// Newest first.
		/// </summary>
		public List<FriendMessageViewModel> messages { get { return m_messages; } }

		public bool isOpened { get { return m_isOpened; } }

		public int unreadMessageCount
		{
			get { return m_messages.Count(m => !m.isRead && !m.self && !m.isPlaceholder); }
		}

		/// <summary>
		/// Adds the messages that polling or the realtime channel brought.
		/// </summary>
		public void Update(FriendSocialModel social)
		{
			if (social == null || social.messages == null || social.messages.Count == 0) return;
			Add(social.messages);
			social.messages.Clear();
		}

		void Add(IEnumerable<FriendMessageModel> messages)
		{
			// A message from someone who was typing replaces that person's placeholder.
			foreach (var model in messages.Reverse()) {
				RemovePlaceholder(model.id);
				if (m_isOpened) model.isRead = true;
				m_messages.Insert(0, new FriendMessageViewModel(this, model));
			}
			SetDirty();
		}

		public void AppendPlaceholder(FriendMessageModel model)
		{
			RemovePlaceholder(model.id);
			m_messages.Insert(0, new FriendMessageViewModel(this, model));
			SetDirty();
		}

		public void RemovePlaceholder(int id)
		{
			if (m_messages.RemoveAll(m => m.isPlaceholder && m.id == id) > 0) SetDirty();
		}

		/// <summary>
		/// Drops placeholders of writers that went quiet.
		/// </summary>
		public void CleanUpPlaceholder()
		{
			var limit = DateTime.Now - PLACEHOLDER_LIFETIME;
			if (m_messages.RemoveAll(m => m.isPlaceholder && m.time < limit) > 0) SetDirty();
		}

		public void Clear()
		{
			m_messages.Clear();
			SetDirty();
		}

		public bool GetIsFollowing(int userId)
		{
			bool value;
			return m_following.TryGetValue(userId, out value) && value;
		}

		public bool GetIsBlocking(int userId)
		{
			bool value;
			return m_blocking.TryGetValue(userId, out value) && value;
		}

		public bool GetIsBlocked(int userId)
		{
			bool value;
			return m_blocked.TryGetValue(userId, out value) && value;
		}

		public void Follow(int userId, bool follow)
		{
			m_following[userId] = follow;
			SetDirty();
		}

		public void Block(int userId, bool block)
		{
			m_blocking[userId] = block;
			SetDirty();
		}

		/// <summary>
		/// Asks the server whether the player follows the user and is followed back; the callback
		/// gets following, blocking and blocked.
		/// </summary>
		public void GetStatus(int userId, Action<bool, bool, bool> callback)
		{
			new GetFollowStatus { visitorId = userId }.Request((Error e, CheckFollowModel status) => {
				if (!e.hasError) {
					m_following[userId] = status.isFollow;
				}
				callback(GetIsFollowing(userId), GetIsBlocking(userId), GetIsBlocked(userId));
			});
		}

		void OpenTab()
		{
			m_isOpened = true;
			foreach (var m in m_messages) m.isRead = true;
			SetDirty();
			OnOpenTab();
		}

		void CloseTab()
		{
			m_isOpened = false;
			SetDirty();
			OnCloseTab();
		}

		void TapIcon(object icon)
		{
			OnTapIcon(icon);
		}
	}
}
