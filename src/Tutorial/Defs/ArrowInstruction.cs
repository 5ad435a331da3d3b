/*
 * Base for tutorial steps that place an arrow: running one hands the instruction to the
 * controller's GenerateArrow, and each subclass adds its own target.
 */
using Json = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;

namespace President.Tutorial.Defs {
    public abstract class ArrowInstruction : TutorialInstruction {
        [SerializableField( "offset" ), Optional]
        protected System.Collections.Generic.List<float> m_offset = new System.Collections.Generic.List<float>{ 0, 0 };

        /// <summary>
        /// Reads the first two list entries as x and y with z fixed at 0, so the list must hold at
        /// least two values; the default list gives no offset.
        /// </summary>
        public Vector3 offset { get { return new Vector3(m_offset[0], m_offset[1], 0); } }

        public override void Execute ( TutorialController controller ) {
            controller.GenerateArrow( this );
        }
    }
}
