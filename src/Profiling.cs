/*
 * Routes calls to the ProfilingMarker singleton behind the ENABLE_MARK_BASED_PROFILE symbol. Each
 * method is Conditional, so in builds without that symbol the compiler removes every call site,
 * including the evaluation of its arguments, and profiling costs nothing.
 */
using UnityEngine;

namespace President
{
    public static class Profiling
    {
        [System.Diagnostics.Conditional("ENABLE_MARK_BASED_PROFILE")]
        public static void Mark(string label)
        {
        }

        [System.Diagnostics.Conditional("ENABLE_MARK_BASED_PROFILE")]
        public static void AddDefPrepare(ProfilingSegment seg)
        {
            Singleton<ProfilingMarker>.Instance.AddDefPrepare(seg);
        }

        [System.Diagnostics.Conditional("ENABLE_MARK_BASED_PROFILE")]
        public static void AddDefLoad(ProfilingSegment seg)
        {
            Singleton<ProfilingMarker>.Instance.AddDefLoad(seg);
        }

        [System.Diagnostics.Conditional("ENABLE_MARK_BASED_PROFILE")]
        public static void AddIndexBundle(ProfilingSegment seg)
        {
            Singleton<ProfilingMarker>.Instance.AddIndexBundle(seg);
        }

        [System.Diagnostics.Conditional("ENABLE_MARK_BASED_PROFILE")]
        public static void AddIndexLoad(ProfilingSegment seg)
        {
            Singleton<ProfilingMarker>.Instance.AddIndexLoad(seg);
        }
    }
}
