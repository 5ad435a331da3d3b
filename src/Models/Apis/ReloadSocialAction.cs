/*
 * Re-requests social-play actions for one user's area. It sends version from the base class plus
 * userId and areaId.
 */
using President.Networking;

namespace President.Models.Apis
{
    /// <summary>
    /// ソーシャルプレイ中に、通知落ちなどが発生した際に
    /// 漏れているアクションを再要求する。
    /// </summary>
    [EntryPoint("/social-plays/request", "指定バージョンを含めて最新までのアクションを再要求")]
    public class ReloadSocialAction : ReloadAction {

        [PostParam("userId")]
        protected int m_userId;

        [PostParam("areaId")]
        protected int m_areaId;

        /// <summary>
        /// Reads id and areaId from user once, at construction, so user must not be null and later
        /// changes to user are not sent.
        /// </summary>
        public ReloadSocialAction(int seq, UserModel user) : base(seq) {
            this.m_userId = user.id;
            this.m_areaId = user.areaId;
        }
    }
}
