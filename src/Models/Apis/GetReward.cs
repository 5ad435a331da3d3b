/*
 * Claims the reward for one picture book achievement, posting its ID as captureTargetId and
 * reading a PictureBookItemListModel.
 */
using UnityEngine;
using President.Networking;
using President;
using President.Models.Defs;

namespace President.Models.Apis
{
    /// <summary>
    /// ピクチャーブック報酬リクエスト
    /// </summary>
    [EntryPoint("/capture-achievement/reward")]
    public class GetReward : Api<PictureBookItemListModel>
    {
        /// <summary>
        /// ピクチャーブック実績ID
        /// </summary>
        [PostParam("captureTargetId")]
        protected int m_captureTargetId = 0;
        
        /// <summary>
        /// プロパティ：ピクチャーブック実績ID取得
        /// </summary>
        public int captureTargetId
        {
            // Read-only, so the ID can be set only through the constructor.
            get { return m_captureTargetId; }
        }
        
        /// <summary>
        /// コンストラク：各インスタンス格納
        /// </summary>
        public GetReward(int captureTargetId)
        {
            // No range check is made; the given ID is posted unchanged.
            m_captureTargetId = captureTargetId;
        }
	}
}
