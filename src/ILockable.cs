/*
 * Contract for objects that expose a Locker through a read-only property.
 */
using UnityEngine;

namespace President {
    public interface ILockable {
        Locker locker { get; }
    }
}
