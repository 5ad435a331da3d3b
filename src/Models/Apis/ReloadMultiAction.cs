/*
 * Re-requests multi-play actions from a sequence number onward. It sends version from the base
 * class plus multiAreaId.
 */
using President.Networking;

namespace President.Models.Apis
{
    /// <summary>
    /// マルチプレイ中に、通知落ちなどが発生した際に
    /// 漏れているアクションを再要求する。
    /// </summary>
    [EntryPoint("/multi-plays/request", "指定バージョンを含めて最新までのアクションを再要求")]
    public class ReloadMultiAction : ReloadAction
    {

        [PostParam("multiAreaId")]
        protected int m_multiAreaId;

        /// <summary>
        /// seq goes to the base class as version; only the area id is stored here.
        /// </summary>
        public ReloadMultiAction(int seq, int multiAreaId) : base(seq) {
            this.m_multiAreaId = multiAreaId;
        }
    }
}
