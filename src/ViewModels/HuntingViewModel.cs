/*
 * Reads the hunt held by a Session for the hunt progress display. Every value falls back to
 * inactive, zero or empty when there is no session or the session has no hunt, so the view can
 * bind to it before a hunt starts.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 街で起きている狩り (みんなで捕まえる) の進み具合 ViewModel
	/// </summary>
	public class HuntingViewModel : ViewModel
	{
		readonly Session m_session;
		readonly HuntEventHandler m_handler;

		/// <summary>
		/// Without a session nothing is going on.
		/// </summary>
		public HuntingViewModel()
		{
		}

		public HuntingViewModel(Session session, HuntEventHandler handler)
		{
			m_session = session;
			m_handler = handler;
		}

		/// <summary>
		/// Read through the session each time, so a hunt replaced on the session shows up without
		/// rebuilding this view model.
		/// </summary>
		HuntingModel hunt { get { return m_session != null ? m_session.hunt : null; } }

		public bool isActive { get { return hunt != null && hunt.isActive; } }
		public int currentCount { get { return hunt != null ? hunt.currentCount : 0; } }
		public int maxCount { get { return hunt != null ? hunt.maxCount : 0; } }

		/// <summary>
		/// "caught/all", e.g. "3/10".
		/// </summary>
		public string countText { get { return string.Format("{0}/{1}", currentCount, maxCount); } }

		/// <summary>
		/// 0 to 1.
		/// </summary>
		public float progress { get { return maxCount > 0 ? (float)currentCount / maxCount : 0f; } }

		public string characterImage { get { return hunt != null ? hunt.characterImage : string.Empty; } }

		public IEnumerable<MissionRewardViewModel> rewards
		{
			get { return hunt != null ? hunt.rewards.Select(r => new MissionRewardViewModel(r)) : Enumerable.Empty<MissionRewardViewModel>(); }
		}
	}
}
