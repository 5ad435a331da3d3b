/*
 * Wraps each tournament model in its own view model and routes their play buttons into one pair of
 * list-level commands.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
    public class TournamentListViewModel : BasicViewModel
    {
        public List<TournamentViewModel> tournaments { get; private set; }
        public TournamentViewModel selectedTournament { get; private set; }
		public Command OnForward = () => { };
		public Command OnForwardWithFriends = () => { };
		public Command OnDeckEdit = () => { };
		public Command OnTutorial = () => { };
		public Command OnInfo = () => { };
		public Command onPlayStartComplete = () => { };

        public TournamentListViewModel(List<TournamentModel> list)
        {
            tournaments = list.Select(x => new TournamentViewModel(x)).ToList();
            foreach (var tournament in tournaments)
            {
                // The tournament is stored before forwarding, so whoever handles OnForward or
                // OnForwardWithFriends can read selectedTournament to learn which entry was
                // played. It keeps the last one played.
                tournament.OnPlay += () =>
                {
                    selectedTournament = tournament;
                    OnForward();
                };
                tournament.OnPlayWithFriends += () =>
                {
                    selectedTournament = tournament;
                    OnForwardWithFriends();
                };
            }
        }
    }
}
