/*
 * Contract with a single Validate method for objects that can check themselves.
 */
using UnityEngine;

namespace President {
    public interface IValidatable {
        void Validate();
    }
}
