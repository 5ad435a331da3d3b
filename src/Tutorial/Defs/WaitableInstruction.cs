using System.Collections;

namespace President.Tutorial.Defs
{
    /// <summary>
    /// A step that only waits: it does nothing on Execute and holds the tutorial until Wait ends.
    /// </summary>
    public abstract class WaitableInstruction : TutorialInstruction
    {
        public override void Execute(TutorialController controller)
        {
        }

        public abstract override IEnumerator Wait();
    }
}
