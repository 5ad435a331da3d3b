/*
 * Describes the periodic ranking result call and the shape of its response. The response holds
 * per-company dp results and one individual result with league rank, individual and company
 * rewards, and before and after rating models. Both response fields start from their initializers,
 * so a ResponseModel holds two fixed company entries and a fixed individual result until those
 * fields are overwritten.
 */
using President.Models.Defs;
using President.Networking;
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Apis {
    [EntryPoint("/ranking/result", "定期ランキングの結果を確認")]
    public class PeriodicPlayerRanking : Api<PeriodicPlayerRanking.ResponseModel> {

        public class ResponseModel {
            [SerializableField("companyResults", "会社毎の結果")]
            [TemporaryOptional]
            protected List<CompanyResult> m_companyResults = new List<CompanyResult>
            {
                new CompanyResult(CompanyDef.Bill, 9999999),
                new CompanyResult(CompanyDef.Zach, 99999999),
            };

            public List<CompanyResult> companyResults { get { return m_companyResults; } }

            [SerializableField("individualResult", "個人結果")]
            [TemporaryOptional]
            protected IndividualResult m_individualResult = new IndividualResult(999, 99, 999);
            public IndividualResult individualResult { get { return m_individualResult; } }

            /// <summary>
            /// Takes the first entry whose company id matches Zach's; with no such entry
            /// FirstOrDefault returns null and reading dp throws. With the initial list this gives
            /// 99999999.
            /// </summary>
            public long zachCompanyDp { get { return this.m_companyResults.FirstOrDefault(c => c.company.id == CompanyDef.Zach.id).dp; } }
            /// <summary>
            /// Same lookup for Bill; with the initial list it gives 9999999.
            /// </summary>
            public long billCompanyDp { get { return this.m_companyResults.FirstOrDefault(c => c.company.id == CompanyDef.Bill.id).dp; } }

            public class CompanyResult {
                [SerializableField("companyId")]
                public Def<CompanyDef>.Ref company;

                [SerializableField("dp")]
                public long dp;

                /// <summary>
                /// Leaves company null and dp at 0.
                /// </summary>
                public CompanyResult() {
                }

                public CompanyResult(Def<CompanyDef>.Ref company, long dp) {
                    this.company = company;
                    this.dp = dp;

                }
            }


            public class IndividualResult {
                [SerializableField("dp")]
                public int dp;

                [SerializableField("leagueRanking", "リーグ内のランキング")]
                public int leagueRanking;

                [SerializableField("leagueRankingTotal", "リーグに含まれる人数")]
                public int leagueRankingTotal;

                [SerializableField("rewards", "個人報酬")]
                protected List<Reward> m_individualRewards;

                [SerializableField("companyRewards", "企業報酬")]
                protected List<Reward> m_companyRewards;

                [SerializableField("beforeRate", "リーグ前の役職情報")]
                public RatingModel beforeRate;

                [SerializableField("afterRate", "リーグ後の役職情報")]
                public RatingModel afterRate;


                /// <summary>
                /// Leaves every field at its default, so both reward lists and both rate models
                /// stay null.
                /// </summary>
                public IndividualResult() {
                }

                /// <summary>
                /// Takes dp and ranking from the arguments, then fills both reward lists and both
                /// rating models with fixed values.
                /// </summary>
                public IndividualResult(int dp, int ranking, int total) {
                    this.dp = dp;
                    this.leagueRanking = ranking;
                    this.leagueRankingTotal = total;

                    //ダミー報酬
                    this.m_individualRewards = new List<Reward>();

                    var r1 = new CoinReward();
                    r1.value = 9999999;
                    this.m_individualRewards.Add(r1);

                    var r2 = new DevelopmentPointReward();
                    r2.value = 9999;
                    this.m_individualRewards.Add(r2);

                    var r3 = new ItemReward();
                    r3.item = Def<ItemDef>.Get(1);
                    r3.value = 9;
                    this.m_individualRewards.Add(r3);
                    // The same ItemReward instance is added four times, so the list ends with six
                    // entries and the last four are one object.
                    this.m_individualRewards.Add(r3);
                    this.m_individualRewards.Add(r3);
                    this.m_individualRewards.Add(r3);

                    // Both properties now return one list object, so a change made through either
                    // shows in the other.
                    this.m_companyRewards = this.m_individualRewards;

                    //モック
                    this.beforeRate = new RatingModel();
                    beforeRate.SetDummy(17);
                    // point is set after SetDummy, so 41 replaces any point that SetDummy set;
                    // afterRate is treated the same way with 43.
                    this.beforeRate.point = 41;

                    this.afterRate = new RatingModel();
                    afterRate.SetDummy(18);
                    this.afterRate.point = 43;
                }

                public List<Reward> individualRewards { get { return m_individualRewards; } }
                
                public List<Reward> companyRewards { get { return m_companyRewards; } }
            }
        }
    }

}
