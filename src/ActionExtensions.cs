/*
 * Extension methods that invoke a delegate only when it is not null, so callers can fire optional
 * callbacks and events without their own null check.
 */
namespace President {
    using System;

    static class ActionExtensions {
        public static void SafeInvoke(this Delegate action)
        {
            if (action != null) {
                // DynamicInvoke is given no arguments, so this overload suits parameterless
                // delegates.
                action.DynamicInvoke();
            }
        }

        public static void SafeInvoke<T>(this Action<T> action, T p)
        {
            if (action != null) {
                action(p);
            }
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 p1, T2 p2)
        {
            if (action != null) {
                action(p1, p2);
            }
        }

        public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 p1, T2 p2, T3 p3)
        {
            if (action != null) {
                action(p1, p2, p3);
            }
        }
    }
}
