/*
 * Models a value that moves linearly from a start value toward a target at a fixed speed per
 * second, measured from a last-updated timestamp. Set and Initialize establish the start, target,
 * speed and timestamp. GetFloat and GetInt evaluate the value at the current time, and GetUpTo,
 * GetDownTo and GetFitAt predict when thresholds are reached.
 */
namespace President.Models
{
    using UnityEngine;
    using System;
    using TimeProvider = President.TimeProvider;

    /// <summary>
    /// 時間の経過に比例して増減する値
    /// </summary>
    public class TimeLerpingValue
    {
        protected static Logger logger = new Logger("default");

        float m_start;
        float m_target;
        float m_speed;

        public float incrementPerSec { get { return m_speed * direction; } }
        /// <summary>
        /// Differences under 0.001 count as zero, so direction is -1, 0 or 1 and reads 0 once the
        /// value is effectively at the target.
        /// </summary>
        public float direction{ get{ float ret = m_target - GetFloat() ; if( Mathf.Abs(ret) < 0.001f ) ret = 0; return Math.Sign(ret); } }
        DateTime m_lastUpdatedAt = DateTime.MinValue;

        /// <summary>
        /// 現在の値から指定した値まで上昇するのにかかる時間
        /// 上昇しない場合はDateTime.MaxValue
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public DateTime GetUpTo(float target)
        {
            // Returns now plus distance divided by speed, e.g. current 20, target 30, speed 2
            // gives five seconds from now; a target beyond m_target yields MaxValue.
            if ( float.IsNaN( target ) || incrementPerSec < 0 || m_speed == 0 ) return DateTime.MaxValue;
            float start = GetFloat();
            if ( m_target < target ) return DateTime.MaxValue;
            return TimeProvider.time.AddSeconds((target - start) / (m_speed));
        }

        /// <summary>
        /// 現在の値から指定した値まで下がるのにかかる時間
        /// 下がらない場合はDateTime.MaxValue
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public DateTime GetDownTo(float target)
        {
            if ( float.IsNaN( target ) || incrementPerSec > 0 || m_speed == 0 ) return DateTime.MaxValue;
            float start = GetFloat();
            if ( m_target > target ) return DateTime.MaxValue;
            return TimeProvider.time.AddSeconds((start - target) / (m_speed));
        }

        public bool isFitted
        {
            // float.Epsilon is the smallest positive float, so this is effectively exact equality;
            // it becomes true because CalculateValue clamps to m_target.
            get { return Mathf.Abs(GetFloat() - m_target) < float.Epsilon; }
        }

        /// <summary>
        /// 完全に収束するのにかかる時間
        /// </summary>
        /// <returns></returns>
        public DateTime GetFitAt()
        {
            var now = TimeProvider.time;
            var elapsedSeconds = (now - m_lastUpdatedAt).TotalMilliseconds / 1000; //!MEMO: serverと時刻ずれてたら壊れるの
            // Uses the full start-to-target distance from the last update, e.g. start 10, target
            // 40, speed 2 fits 15 seconds after m_lastUpdatedAt.
            var remainDistance = Mathf.Abs(m_target - m_start);
            var elapsedDistance = System.Math.Abs(elapsedSeconds * m_speed);
            // When no time has passed or speed is zero, the elapsed distance is zero and the
            // result is DateTimeUtil.Never.
            if (elapsedDistance > double.Epsilon)
            {
                return m_lastUpdatedAt.AddSeconds(remainDistance / System.Math.Abs(m_speed));
            }
            else
            {
                return DateTimeUtil.Never;
            }
        }

        public float GetTargetValue()
        {
            return m_target;
        }

        public float GetFloat()
        {
            return (float)CalculateValue(TimeProvider.defaultProvider);
        }

        public int GetInt()
        {
            return (int)CalculateValue(TimeProvider.defaultProvider);
        }

        public void SetStartValue(float value)
        {
            m_start = value;
        }

        public TimeLerpingValue()
        {
        }

        public void Initialize(float start, float target, DateTime lastUpdatedAt, float speed)
        {
            m_start = start;
            m_target = target;
            m_lastUpdatedAt = lastUpdatedAt;
            m_speed = speed;
        }

        double CalculateValue(ITimeProvider provider)
        {
            // Without a valid time source, or before any timestamp is set, the value stays at
            // m_start.
            if (!provider.isValid) return m_start;
            if (m_lastUpdatedAt == DateTime.MinValue) return m_start;
            var now = provider.GetTime();
            var elapsedSeconds = (now - m_lastUpdatedAt).TotalMilliseconds / 1000; //!MEMO: serverと時刻ずれてたら壊れるの
            // Clamped to the target, e.g. start 10, target 40, speed 2 reads 20 after 5 seconds
            // and 40 from 15 seconds on.
            if ( m_start > m_target )
                return System.Math.Max(m_start - elapsedSeconds * m_speed, m_target);
            else
                return System.Math.Min(m_start + elapsedSeconds * m_speed, m_target);
        }

        public void Set(float start, float target, float speed)
        {
            m_start = start;
            m_target = target;
            // Without a valid provider the previous timestamp is kept, so the new start is
            // measured from that older time.
            if ( TimeProvider.defaultProvider.isValid )
            {
                m_lastUpdatedAt = TimeProvider.time;
            }
            m_speed = speed;
        }
    }
}
