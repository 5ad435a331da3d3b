/*
 * Contract for objects that carry their own read-only Logger.
 */
using UnityEngine;

namespace President {
    public interface IInstanceLogger {
        Logger logger { get ; }
    }
}
