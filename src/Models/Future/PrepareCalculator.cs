using System;

namespace President.Models.Future
{
    /// <summary>
    /// The planning phase at the start of a match, before attacks may begin.
    /// </summary>
    public static class PrepareCalculator
    {
        /// <summary>
        /// Length of the planning phase of the current session's match.
        /// </summary>
        public static TimeSpan Duration
        {
            get { return Session.current.areaSetting.planningTime; }
        }
    }
}
