/*
 * Ranking row with rank, point and user, each marked Optional. Rank and point are stored as XorInt
 * and read as int. Unlike most models here, every value has a setter and can change after loading.
 */
using UnityEngine;

namespace President.Models
{
    [Describe("ランキング画面でのデータ構造")]
    public class UserRankModel
    {
        [SerializableField("rank", "ランク")]
        [Optional]
        protected XorInt m_rank;

        public int rank
        {
            get
            {
                return m_rank;
            }
            set
            {
                m_rank = value;
            }
        }

        [SerializableField("point", "DP")]
        [Optional]
        protected XorInt m_point;

        public int point
        {
            get
            {
                return m_point;
            }
            set
            {
                m_point = value;
            }
        }

        [SerializableField("user", "ユーザ")]
        [Optional]
        protected UserRelationshipModel m_user;

        public UserRelationshipModel user
        {
            get
            {
                return m_user;
            }
            set
            {
                m_user = value;
            }
        }

    }

}
