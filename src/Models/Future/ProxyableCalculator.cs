using System;

namespace President.Models.Future
{
    /// <summary>
    /// A calculator the session drives on behalf of a user: the session asks when the next event
    /// is due and has it taken at that time.
    /// </summary>
    public abstract class ProxyableCalculator<T> : Takable<T>, IProxyableCalculator, SessionCalculator.ICalculator
    {
        /// <summary>
        /// The user the calculator was set up for.
        /// </summary>
        protected UserModel user { get; private set; }

        public void Setup(UserModel user)
        {
            this.user = user;
        }

        public DateTime GetNextEventTime()
        {
            return GetNextEvent().time;
        }

        /// <summary>
        /// Takes the event that is due next; does nothing when none is coming up.
        /// </summary>
        public void TakeNextEvent()
        {
            var next = GetNextEvent();
            if (next == Never)
            {
                return;
            }
            Take(next.value);
        }
    }
}
