/*
 * Queries over a matchmaking result: the match-type checks return false for a null model and
 * otherwise defer to the tournament, while the team checks count the users passing NotNull against
 * the tournament's maxPlayers. The users list acts as slots, its first half forming the first
 * team.
 */
namespace President.Models
{
    using System.Linq;

    public static class MatchMakingModelExtensions
    {
        public static bool Is3on3(this MatchMakingModel model)
        {
            if (model == null)
            {
                return false;
            }

            return model.tournament.Is3on3();
        }

        public static bool Is2on2(this MatchMakingModel model)
        {
            if (model == null)
            {
                return false;
            }

            return model.tournament.Is2on2();
        }

        public static bool Is1on1(this MatchMakingModel model)
        {
            if (model == null)
            {
                return false;
            }

            return model.tournament.Is1on1();
        }

        public static bool IsFriendMatch(this MatchMakingModel model)
        {
            if (model == null)
            {
                return false;
            }

            return model.tournament.IsFriendMatch();
        }

        public static bool IsCompleteFriendTeam(this MatchMakingModel model)
        {
            if (model == null)
            {
                return false;
            }

            // Half of maxPlayers with integer division: maxPlayers 6 needs 3 users, maxPlayers 5
            // needs 2.
            return model.users.NotNull().Count() >= (model.tournament.maxPlayers / 2 ) ? true : false;
        }

        public static bool IsCompleteBothTeam(this MatchMakingModel model)
        {
            if (model == null)
            {
                return false;
            }

            // Any non-friend match counts as complete without looking at the users.
            if (!model.tournament.IsFriendMatch())
            {
                return true;
            }

            // Friend matches need every slot filled: with maxPlayers 4, exactly 4 users must pass
            // NotNull.
            return model.users.NotNull().Count() == (model.tournament.maxPlayers) ? true : false;
        }

        // 安全性のために作ったFallbackちゃん。友だち対戦のときだけで使ってね。
        // 1on1でisFrontをもちいないでね
        public static bool IsCurrentUserInFirstTeam(this MatchMakingModel model)
        {
            var frontCount = (model.tournament.maxPlayers) / 2;
            // Take runs before NotNull so slot positions hold: with maxPlayers 4 only the first
            // two slots are searched for the session user's ID; model must be non-null here.
            var result = model.users.Take(frontCount).NotNull().Where(u => u.id == Session.current.user.id).Any();
            return result;
        }
    }
}
