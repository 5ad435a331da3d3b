using President.Tutorial.Defs;
using UnityEngine;

namespace President.Tutorial {
    /// <summary>
    /// Put on an object that can carry a tutorial arrow: when an arrow step runs, the controller
    /// hangs an arrow on every receipter that matches the step and should show it.
    /// </summary>
    public abstract class TutorialArrowReceipter : MonoBehaviour {
        public abstract bool Match(ArrowInstruction inst);

        /// <summary>
        /// By default an arrow is hung only on a receipter that is visible.
        /// </summary>
        public virtual bool ShouldShow() {
            return gameObject.activeInHierarchy;
        }
    }
}
