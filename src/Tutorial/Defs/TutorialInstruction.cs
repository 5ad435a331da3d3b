using System;
using System.Collections;
using President.Grid;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// One step of a tutorial, read from an Instructions asset by its "type" label. The controller
    /// calls Execute, then runs Wait to its end before the next step starts.
    /// </summary>
    [SuperClass(typeof(TutorialInstructionType), "type", SuperClassAttribute.Type.STRING)]
    public abstract class TutorialInstruction
    {
        private static readonly Logger s_logger = new Logger("tutorial.instruction");

        /// <summary>
        /// The level at which a step holds back the GUI event queue (level-up popups).
        /// </summary>
        protected static FilterLevel permissionLevel = FilterLevel.LEVEL_1;

        protected Logger logger { get { return s_logger; } }
        protected GridFacade facade { get { return SingletonBehaviour<GridFacade>.Instance; } }
        protected GridInput input { get { return SingletonBehaviour<GridInput>.Instance; } }

        /// <summary>
        /// Set by the controller while the step runs: calling it ends the tutorial at once,
        /// reported as suspended rather than finished. Null outside a controller run.
        /// </summary>
        public Action suspend { get; set; }

        public abstract void Execute(TutorialController controller);

        /// <summary>
        /// By default a step is over as soon as it has executed.
        /// </summary>
        public virtual IEnumerator Wait()
        {
            yield break;
        }
    }
}
