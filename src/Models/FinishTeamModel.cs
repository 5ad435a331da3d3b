/*
 * Describes one team's end-of-game result: its players, the raw population, coin, flag, head
 * office buyout and area figures, and a point value for each. totalPoint adds the five point
 * values and floors the sum at zero. Population, coin, area and three point values have setters.
 * Players, flag, buyUpHeadOffice, flagPoint and buyUpHeadOfficePoint are read-only from outside,
 * so they come either from deserialization or from CreateDummy, which writes the private fields
 * directly to build a one-player result from a UserModel.
 */
namespace President.Models
{
    using System.Collections.Generic;
    using System.Linq;

    public class FinishTeamModel
    {
        [SerializableField("players", "チームに参加しているプレイヤー") ]
        private List<FinishPlayerModel> m_players;

        [SerializableField("population", "人口") ]
        private int m_population;

        [SerializableField("coin", "取得コイン") ]
        private int m_coin;

        [SerializableField("flag", "フラッグ")]
        private int m_flag;

        [SerializableField("buyUpHeadOffice", "本社買収") ]
        private bool m_buyUpHeadOffice;

        [SerializableField("area", "面積") ]
        private int m_area;

        [SerializableField("populationPoint", "人口ポイント") ]
        private int m_populationPoint;

        [SerializableField("coinPoint", "取得コインポイント") ]
        private int m_coinPoint;

        [SerializableField("flagPoint", "フラッグポイント")]
        private int m_flagPoint;

        [SerializableField("buyUpHeadOfficePoint", "本社買収ポイント") ]
        private int m_buyUpHeadOfficePoint;

        [SerializableField("areaPoint", "面積ポイント") ]
        private int m_areaPoint;

        public FinishTeamModel()
        {
        }

        // accessor
        public List<FinishPlayerModel> players { 
            get
            {
                return m_players;
            }
        }

        public int population { 
            get
            {
                return m_population;
            }
            set
            {
                m_population = value;
            }
        }

        public int coin { 
            get
            {
                return m_coin;
            }

            set
            {
                m_coin = value;
            }
        }

        public int flag { 
            get
            {
                return m_flag;
            }
        }

        public bool buyUpHeadOffice { 
            get
            {
                return m_buyUpHeadOffice;
            }
        }

        public int area { 
            get
            {
                return m_area;
            }

            set
            {
                m_area = value;
            }
        }

        public int populationPoint { 
            get
            {
                return m_populationPoint;
            }

            set
            {
                m_populationPoint = value;
            }
        }

        public int coinPoint { 
            get
            {
                return m_coinPoint;
            }

            set
            {
                m_coinPoint = value;
            }
        }

        public int flagPoint { 
            get
            {
                return m_flagPoint;
            }
        }

        public int buyUpHeadOfficePoint { 
            get
            {
                return m_buyUpHeadOfficePoint;
            }
        }

        public int areaPoint { 
            get
            {
                return m_areaPoint;
            }

            set
            {
                m_areaPoint = value;
            }
        }

        // total
        public int totalPoint { 
            get
            {
                // Sums all five point values, including the read-only flag and buyout ones; e.g.
                // 120 + 30 + 0 + 0 + (-200) = -50, which the next line turns into 0.
                var result = populationPoint + coinPoint + flagPoint + buyUpHeadOfficePoint + areaPoint;
                return result >= 0 ? result : 0;
            }
        }

        // Functions
        public static FinishTeamModel CreateDummy(UserModel user)
        {
            FinishTeamModel dummy = new FinishTeamModel();
            // Enumerable.Repeat with a count of 1 yields exactly one FinishPlayerModel built from
            // the user, so the dummy team always has a single player.
            dummy.m_players = new List<FinishPlayerModel>(Enumerable.Repeat(new FinishPlayerModel(user), 1));
            dummy.m_population = user.population.currentPeople;
            dummy.m_coin = 0;
            dummy.m_flag = 0;
            dummy.m_buyUpHeadOffice = false;
            // Area is fixed at 100 for the dummy, and the point fields below copy population and
            // area one to one: a user with 250 current people gets populationPoint 250, areaPoint
            // 100 and totalPoint 350.
            dummy.m_area = 100;
            dummy.m_populationPoint = dummy.m_population;
            // Coin, flag and buyout points are zero, matching the zero coin, zero flag and false
            // buyout set above.
            dummy.m_coinPoint = 0;
            dummy.m_flagPoint = 0;
            dummy.m_buyUpHeadOfficePoint = 0;
            dummy.m_areaPoint = dummy.m_area;
            return dummy;
        }
    }
}
