/*
 * Adds a rank to FinishPlayerModel. The user-based constructor copies that user's rank, and the
 * setter allows it to be changed later.
 */
namespace President.Models
{
    public class RankedUserModel : FinishPlayerModel
    {
        [SerializableField("rank", "ランク")]
        protected XorInt m_rank;

        public RankedUserModel()
        {
        }

        public RankedUserModel(UserModel user) : base(user)
        {
            m_rank = user.rank;
        }

        public int rank { get { return m_rank; } set { m_rank = value; } }

    }
}
