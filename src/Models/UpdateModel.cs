/*
 * Reply holding a single time value that is read-only after loading; SendCrashReport uses this
 * type as its reply.
 */
using UnityEngine;
using System;

/************************************************************
/// 耐久値更新処理時に受け取るユーザー情報
************************************************************/

namespace President.Models
{
    // モデル定義
    public class UpdateModel
    {
        [SerializableField("time")]
        protected DateTime m_time;

        public DateTime time
        {
            get
            {
                return m_time;
            }
        }
    }
}
