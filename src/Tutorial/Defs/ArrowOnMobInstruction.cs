/*
 * Arrow instruction aimed at a mob, exposing the MobDef that its serialized mobId reference points
 * to.
 */
using Json = System.Collections.Generic.Dictionary<string, object>;
using President.Models.Defs;

namespace President.Tutorial.Defs {
    [SubClass( TutorialInstructionType.ARROW_ON_MOB )]
    [Describe( "矢印/モブに出す" )]
    public class ArrowOnMobInstruction : ArrowInstruction {
        [SerializableField( "mobId" )]
        Def<MobDef>.Ref m_mob;

        public MobDef mob { get { return m_mob.Value; } }
    }
}
