/*
 * Stores a serialized start and completion time and tests whether a given moment falls between
 * them.
 */
namespace President.Models
{
    using UnityEngine;
    using System;
    using Models.Defs;

    /// <summary>
    /// 時間の管理をするのに使うクラス
    /// セッションではstartedAt ~ completedAtを管理する
    /// </summary>
    public class TimerModel : ModelBase
    {
        [SerializableField("startedAt", "開始時間")]
        protected DateTime m_startedAt;

        [SerializableField("completedAt", "終了時間")]
        protected DateTime m_completedAt;

        public TimerModel() { }

        public TimerModel(DateTime start, DateTime finish, string hash = null) : base(hash)
        {
            m_startedAt = start;
            m_completedAt = finish;
        }

        #region Accessors

        public virtual DateTime startedAt
        {
            get{ return m_startedAt; }
        }

        public virtual DateTime completedAt
        {
            get{ return m_completedAt; }
        }

        public bool InTime(DateTime checkTime)
        {
            // The window excludes its start and includes its end: a time equal to startedAt is
            // outside, one equal to completedAt is inside. It reads the virtual properties, so
            // overrides change the window.
            return checkTime <= completedAt && checkTime > startedAt;
        }

        #endregion
    }
}
