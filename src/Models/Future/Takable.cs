using System;

namespace President.Models.Future
{
    /// <summary>
    /// Something that has events coming up over time and takes them one by one.
    /// </summary>
    public abstract class Takable<T>
    {
        /// <summary>
        /// An event due at a time, with the value it is about.
        /// </summary>
        public class Event
        {
            public Event(DateTime time, T value)
            {
                this.time = time;
                this.value = value;
            }

            public DateTime time { get; private set; }

            public T value { get; private set; }
        }

        /// <summary>
        /// No event coming up.
        /// </summary>
        protected static readonly Event Never = new Event(DateTimeUtil.Never, default(T));

        /// <summary>
        /// The next event due, or Never.
        /// </summary>
        protected abstract Event GetNextEvent();

        /// <summary>
        /// Handles the value of an event once it is due.
        /// </summary>
        protected abstract void Take(T value);
    }
}
