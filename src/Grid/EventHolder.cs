/*
 * Wraps an event of any type behind a non-generic base so mixed events can be held together.
 * GetEvent<T> casts it back, and Match returns false without calling func when the event is not a
 * T.
 */
using System;

namespace President.Grid
{
    public abstract class EventHolder
    {
        public abstract object GetEvent();

        public static EventHolder<T> Create<T>(T evt)
        {
            return new EventHolder<T>(evt);
        }

        public T GetEvent<T>()
        {
            return (T)GetEvent();
        }

        public bool Match<T>(Func<T, bool> func)
        {
            return GetEvent() is T && func((T)GetEvent());
        }
    }

    public class EventHolder<T> : EventHolder
    {
        public T value;

        public EventHolder(T value)
        {
            this.value = value;
        }

        public override object GetEvent()
        {
            return value;
        }
    }
}
