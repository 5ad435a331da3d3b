using System;

namespace President {
    public static class TimeSpanExtensions {
        /// <summary>
        /// The span scaled by rate, to the tick.
        /// </summary>
        public static TimeSpan Mul(this TimeSpan span, double rate) {
            return TimeSpan.FromTicks((long)(span.Ticks * rate));
        }

        public static TimeSpan Div(this TimeSpan span, double divisor) {
            return TimeSpan.FromTicks((long)(span.Ticks / divisor));
        }
    }
}
