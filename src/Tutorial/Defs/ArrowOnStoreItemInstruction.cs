/*
 * Arrow instruction for a store item, carrying an optional building def reference and an optional
 * land flag.
 */
using President.Models.Defs;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [SubClass( TutorialInstructionType.ARROW_ON_STORE_ITEM )]
    [Describe( "矢印/ストアアイテムに出す" )]
    public class ArrowOnStoreItemInstruction : ArrowInstruction {
        [SerializableField( "item" ), Optional]
        Def<StoreBuildingDef>.Ref m_item;

        [SerializableField( "land" ), Optional]
        bool m_land;

        public StoreBuildingDef item { get { return m_item.Value; } }

        public bool land { get { return m_land; } }

        /// <summary>
        /// Overridden with an empty body, so running this step does not reach the base call to
        /// GenerateArrow.
        /// </summary>
        public override void Execute( TutorialController controller ) {
        }
    }
}
