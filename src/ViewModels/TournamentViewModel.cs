/*
 * Exposes a tournament model's name, duration, coin value, deadline and player cap as display
 * values. It also offers play commands that start as no-ops.
 */
using President.Models;
using President.Grid;

namespace President.ViewModels
{
    public class TournamentViewModel : ViewModel
    {
        private TournamentModel m_model;

        /// <summary>
        /// The list view model adds its own handlers to these with +=, so a play tap runs the
        /// initial no-op and then the list's handler that records the selection.
        /// </summary>
        public Command OnPlay = () => { };
        public Command OnPlayWithFriends = () => { };

        public TournamentViewModel(TournamentModel model)
        {
            m_model = model;
        }

        public string name { get { return m_model.name; } }
        public string playDuration { get { return LanguageHelper.FormatTimeSpan(m_model.time, 3); } }
        public int coin { get { return m_model.coin; } }
        /// <summary>
        /// "yy/M/d" gives a two-digit year and unpadded month and day, e.g. 2024-03-05 shows as
        /// "24/3/5".
        /// </summary>
        public string deadline { get { return m_model.endAt.ToString("yy/M/d"); } }
        public int maxPlayers { get { return m_model.maxPlayers; } }

        public TournamentModel model { get { return m_model; } }
    }
}
