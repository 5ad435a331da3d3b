/*
 * Contract for objects that report progress as one read-only float value.
 */
using UnityEngine;

namespace President {
    public interface IProgressable {
        float value { get; }
        }
    }
