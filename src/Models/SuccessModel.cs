/*
 * Result of a request that either succeeds or fails with a reason.
 */
using UnityEngine;

/************************************************************
/// お願い処理に対する結果を返す
************************************************************/

namespace President.Models
{
    // モデル定義
    public class SuccessModel
    {
        [SerializableField("success")]
        private XorInt m_success;

        /// <summary>
        /// 失敗理由
        /// </summary>
        [SerializableField("reason", "失敗理由")]
        protected string m_reason;

        public bool success
        {
            get
            {
                // Only the stored number 1 counts as success; 0, 2 or any other value reads as
                // false.
                return m_success == 1;
            }
        }

        public string reason
        {
            get
            {
                return m_reason;
            }
        }
    }
}
