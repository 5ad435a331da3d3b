/*
 * Contract for holding a LightWeightState, with Enter and Leave methods and a read-only state
 * property.
 */
using UnityEngine;

namespace President {
    public interface IStateHolder {
        LightWeightState state { get; }
        void Enter(LightWeightState state);
        void Leave();
    }
}
