/*
 * Matchmaking result: the tournament sent under the key multi, the list of matching users and an
 * optional interval; MatchMakingModelExtensions reads these to decide the match type and whether
 * the teams are full.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public class MatchMakingModel
    {
        [SerializableField("multi") ]
        private TournamentModel m_tournament;

        [SerializableField("users") ]
        private List<MatchingUserModel> m_users;

        [SerializableField("interval") ]
        [Optional]
        private int m_interval;

        public MatchMakingModel()
        {
        }

        public TournamentModel tournament { 
            get
            {
                return m_tournament;
            }
        }

        public List<MatchingUserModel> users { 
            get
            {
                return m_users;
            }
        }

        public int interval { 
            get
            {
                return m_interval;
            }
        }
    }
}
