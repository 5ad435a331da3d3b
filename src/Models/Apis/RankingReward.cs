/*
 * Declares the ranking reward call. Its reply lists reward tiers for individuals, for the winning
 * team and for the losing team.
 */
using President.Networking;
using System.Collections.Generic;

namespace President.Models.Apis {

    [EntryPoint("/ranking/reward")]
    public class RankingReward : Api<RankingReward.Response> {

        public class Response {

            [SerializableField("individualRewards")]
            public List<RankingRewardModel> indivisualRewards;

            [SerializableField("winTeamRewards")]
            public List<RankingRewardModel> winTeamRewards;

            [SerializableField("loseTeamRewards")]
            public List<RankingRewardModel> loseTeamRewards;

        }

        /// <summary>
        /// One tier: a rank range from minRank to maxRank, paired with its list of rewards.
        /// </summary>
        public class RankingRewardModel {

            [SerializableField("minRank")]
            public XorInt minRank;

            [SerializableField("maxRank")]
            public XorInt maxRank;

            [SerializableField("rewards")]
            public List<Reward> rewards;

        }
    }

}
