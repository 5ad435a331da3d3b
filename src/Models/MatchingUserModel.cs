/*
 * Describes one player in a match list: ID, name, passport, rating, rank and an optional comment.
 * It is either deserialized or built from a UserModel, which copies only name, passport and
 * rating. The comment is kept as a CommentModel and converted to and from a string.
 */
namespace President.Models
{
    public class MatchingUserModel : IHasRank
    {
        [Optional]
        [SerializableField("id", "ユーザーID") ]
        protected XorInt m_id;

        [SerializableField("name", "ユーザーの名前") ]
        protected string m_name;

        [SerializableField("passport", "パスポート") ]
        protected PassportModel m_passport;

        [SerializableField("rating", "称号") ]
        protected RatingModel m_rating;

        [SerializableField("rank", "ランク") ]
        protected XorInt m_rank;

        [SerializableField("comment", "コメント")]
        [Optional]
        protected CommentModel m_comment;

        public MatchingUserModel()
        {
        }

        /// <summary>
        /// id, rank and comment stay at their defaults here, so callers building entries from local
        /// users set them separately when needed.
        /// </summary>
        public MatchingUserModel(UserModel user)
        {
            m_name = user.name;
            m_passport = user.passport;
            m_rating = user.rating;
        }

        // accessor
        public int id { 
            get
            {
                return m_id;
            }

            set
            {
                m_id = value;
            }
        }

        public string name { 
            get
            {
                return m_name;
            }

            set
            {
                m_name = value;
            }
        }

        public PassportModel passport { 
            get
            {
                return m_passport;
            }

            set
            {
                m_passport = value;
            }
        }

        public RatingModel rating { 
            get
            {
                return m_rating;
            }
        }

        public int rank { 
            get
            {
                return m_rank;
            }

            set
            {
                m_rank = value;
            }
        }

        public string comment { 
            get
            {
                return (string) m_comment;
            }

            set
            {
                // Each assignment wraps the string in a new CommentModel; the getter turns it back
                // into a string through an explicit conversion.
                m_comment = new CommentModel(value);
            }
        }
    }
}
