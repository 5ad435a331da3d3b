using System;

namespace President.Models
{
    /// <summary>
    /// A duration that the data gives as a number of seconds (fractions allowed). Converts
    /// implicitly to TimeSpan.
    /// </summary>
    public struct ScalableTimeSpan : IObjDeserializable
    {
        TimeSpan m_timeSpan;

        public TimeSpan timeSpan { get { return m_timeSpan; } }
        public long Ticks { get { return m_timeSpan.Ticks; } }
        public double TotalSeconds { get { return m_timeSpan.TotalSeconds; } }
        public double TotalMinutes { get { return m_timeSpan.TotalMinutes; } }
        public double TotalMilliseconds { get { return m_timeSpan.TotalMilliseconds; } }

        public static implicit operator TimeSpan(ScalableTimeSpan x) { return x.m_timeSpan; }

        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            m_timeSpan = TimeSpan.FromSeconds(o.doubleValue);
        }
    }
}
