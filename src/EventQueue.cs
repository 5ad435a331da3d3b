using System;
using System.Collections.Generic;
using President.Models;

namespace President
{
	/// <summary>
	/// The game events waiting for the city screen to show them one by one (level-ups, rewards,
	/// tutorials, visitors...): the events of the player that need a screen, and those handed in.
	/// While locked (a building is being moved or placed) no event is given out.
	/// </summary>
	public class EventQueue : ILockable
	{
		/// <summary>
		/// One waiting event.
		/// </summary>
		public class Event
		{
			private readonly object m_event;

			public Event(object evt)
			{
				m_event = evt;
			}

			public bool Match<T>(Func<T, bool> condition) where T : class
			{
				var evt = m_event as T;
				return evt != null && condition(evt);
			}

			public T GetEvent<T>() where T : class
			{
				return m_event as T;
			}

			public override string ToString()
			{
				return string.Format("EventQueue.Event({0})", m_event);
			}
		}

		private static readonly HashSet<UserModel.EventType> s_queuedTypes = new HashSet<UserModel.EventType>
		{
			UserModel.EventType.LEVEL_UP,
			UserModel.EventType.START_TUTORIAL,
			UserModel.EventType.FINISH_MISSION,
			UserModel.EventType.TROUBLE_REWARD,
			UserModel.EventType.HUNT_COMPLETE,
			UserModel.EventType.SKILL_INVOKE,
			UserModel.EventType.CAPTURE_FIRST,
			UserModel.EventType.CAPTURE_AMOUNT,
			UserModel.EventType.CAPTURE_EVOLUTION,
			UserModel.EventType.CAPTURE_GENRE_COMPLETE,
			UserModel.EventType.CAPTURE_ALL_COMPLETE,
			UserModel.EventType.REQUEST_SHOW_LOGIN_EVENT,
			UserModel.EventType.REQUEST_UPDATE_RESERVED_STORAGE,
			UserModel.EventType.REQUEST_MULTI_EVENT_MESSAGE,
		};

		private readonly LinkedList<Event> m_events = new LinkedList<Event>();
		private readonly Locker m_locker = new Locker().SetLabel("EventQueue");
		private UserModel m_user;

		public Locker locker
		{
			get { return m_locker; }
		}

		public int count
		{
			get { return m_events.Count; }
		}

		/// <summary>
		/// Starts over for the player of a new set-up (the missions report through the player).
		/// </summary>
		public void Initialize(UserModel user, Missions missions)
		{
			if (m_user != null)
			{
				m_user.OnEvent -= OnUserEvent;
			}

			m_events.Clear();
			m_user = user;

			if (m_user != null)
			{
				m_user.OnEvent += OnUserEvent;
			}
		}

		private void OnUserEvent(UserModel.Event evt)
		{
			if (s_queuedTypes.Contains(evt.type))
			{
				Handle(evt);
			}
		}

		public void Handle(object evt)
		{
			m_events.AddLast(new Event(evt));
		}

		/// <summary>
		/// The next event, taken out; null while locked.
		/// </summary>
		public Event Dequeue()
		{
			if (m_locker.isLocked || m_events.Count == 0) return null;

			var evt = m_events.First.Value;
			m_events.RemoveFirst();
			return evt;
		}

		/// <summary>
		/// The next event, left in; null while locked.
		/// </summary>
		public Event Peek()
		{
			if (m_locker.isLocked || m_events.Count == 0) return null;
			return m_events.First.Value;
		}

		/// <summary>
		/// Puts a taken event back, behind the others.
		/// </summary>
		public void Postpone(Event evt)
		{
			m_events.AddLast(evt);
		}
	}
}
