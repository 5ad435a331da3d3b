/*
 * Arrow instruction aimed at a store category, holding a reference to a StoreCategoryGroupDef and
 * exposing the def it resolves to through group.
 */
using President.Models.Defs;
using System.Collections.Generic;
using Json = System.Collections.Generic.Dictionary<string, object>;

namespace President.Tutorial.Defs {
    [SubClass( TutorialInstructionType.ARROW_ON_STORE_CATEGORY )]
    [Describe( "矢印/ストアカテゴリに出す" )]
    public class ArrowOnStoreCategoryInstruction : ArrowInstruction {
        [SerializableField( "group" )]
        Def<StoreCategoryGroupDef>.Ref m_group;

        public StoreCategoryGroupDef group { get { return m_group.Value; } }
    }
}
