/*
 * Declares the recommended users call, which sends one int as the tutorial post parameter and
 * returns a UserMinListModel.
 */
using President.Networking;

namespace President.Models.Apis
{
    [EntryPoint("/user-friends/recommend")]
    public class RecommendUserList : Api<UserMinListModel>
    {
        [PostParam("tutorial")]
        protected int m_isTutorial;
        public int isTutorial { get { return m_isTutorial; } set { m_isTutorial = value; } }

        /// <summary>
        /// The parameterless form sends tutorial as 0.
        /// </summary>
        public RecommendUserList()
        {
        }

        public RecommendUserList(int isTutorial)
        {
            this.m_isTutorial = isTutorial;
        }

    }

}
