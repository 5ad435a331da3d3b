/*
 * Arrow instruction aimed at a grid cell, read from the two-element grid list as x and then y; for
 * example [3, 5] gives pos (3, 5).
 */
using Json = System.Collections.Generic.Dictionary<string, object>;
using UnityEngine;

namespace President.Tutorial.Defs {
    [Describe("矢印/マスの上に矢印をだす")]
    [SubClass( TutorialInstructionType.ARROW_ON_GRID )]
    public class ArrowOnGridInstruction : ArrowInstruction {
        [SerializableField( "grid", "マス" )]
        System.Collections.Generic.List<float> m_pos = new System.Collections.Generic.List<float>{ 0, 0 };

        public Vector2 pos { get { return new Vector2(m_pos[0], m_pos[1]); } }
    }
}
