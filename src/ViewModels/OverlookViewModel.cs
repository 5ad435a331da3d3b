using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 街の見渡し (土地の情報) ViewModel
	/// </summary>
	public class OverlookViewModel : BasicViewModel
	{
		readonly Session m_session;

		public OverlookViewModel(Session session)
		{
			m_session = session;
		}

		public Session session { get { return m_session; } }

		public string ownerName { get { return m_session.self.name; } }

		public int people { get { return m_session.self.population.currentPeople; } }

		public bool isMulti { get { return m_session.isMulti; } }

		/// <summary>
		/// How many players the city holds.
		/// </summary>
		public int userCount { get { return m_session.allUsers.Count(); } }
	}
}
