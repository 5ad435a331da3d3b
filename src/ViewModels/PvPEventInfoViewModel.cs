/*
 * Groups the supply, event-panel and progress view models of the PvP event info panel. The
 * event-panel part starts with no session, so its lists are empty. Each setter replaces one part
 * and marks this container dirty.
 */
using President.Models;
using President.Grid;

namespace President.ViewModels
{
		public class PvPEventInfoViewModel : ViewModel
		{
				private PvPSupplyInfoViewModel m_supply;
				private PvPEventPanelInfoViewModel m_eventPanelInfo;
				private PvPProgressInfoViewModel m_progress;

				public PvPEventInfoViewModel(Session session, UserModel user)
				{
						m_supply = new PvPSupplyInfoViewModel(user);
						m_eventPanelInfo = new PvPEventPanelInfoViewModel();
						m_progress = new PvPProgressInfoViewModel(user);
				}

				public PvPSupplyInfoViewModel pvpSupplyInfo
				{
						get { return m_supply; }
						set {
								m_supply = value;
								SetDirty();
						}
				}

				public PvPEventPanelInfoViewModel eventPanelInfo
				{
						get {
								return m_eventPanelInfo;
						}
						set {
								m_eventPanelInfo = value;
								SetDirty();
						}
				}

				public PvPProgressInfoViewModel pvpProgressInfo
				{
						get { return m_progress;}
						set {
								m_progress = value;
								SetDirty();
						}
				}
		}
}
