using System;

namespace President.Models.Future
{
    /// <summary>
    /// Ranking of the players of a match.
    /// </summary>
    public static class RankCalculator
    {
        /// <summary>
        /// More people ranks first; in a team match the team's people count.
        /// </summary>
        public static readonly Comparison<UserModel> comparison = (a, b) =>
            TeamModel.GetCurrentPeople(b).CompareTo(TeamModel.GetCurrentPeople(a));
    }
}
