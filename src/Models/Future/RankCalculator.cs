using System;
using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// The players in rank order; each one's rank is set to its place, from 1.
        /// </summary>
        public static UserModel[] GetRanked(this IEnumerable<UserModel> users, Comparison<UserModel> comparison)
        {
            UserModel[] ranked = users.ToArray();
            Array.Sort(ranked, comparison);
            for (int i = 0; i < ranked.Length; i++)
            {
                ranked[i].rank = i + 1;
            }
            return ranked;
        }
    }
}
