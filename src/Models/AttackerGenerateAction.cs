/*
 * Spawns a new attacker from a generating building. Prepare requires the building to exist and to
 * have a generate-attacker ability; it then raises that ability's generated count, stamps its
 * last-generate time and locks the building. Execute requires both the generating building and the
 * target building to exist. It builds the AttackerModel from the action's hash, definition, level,
 * position and target reference, adds the model to the session attackers and emits CREATE.
 */
namespace President.Models
{
    using Defs;
    using UnityEngine;

    [PresidentAction(ActionType.Attacker_generate, "アタッカーを生成")]
    [MultiPlayAction(false)]
    public class AttackerGenerateAction : ModelGeneratingWithTargetAction<AttackerModel, BuildingModel>
    {
        [SerializableField("attackerId", "配置するアタッカー")]
        public Def<AttackerDef>.Ref m_attacker;

        [SerializableField("level", "配置するアタッカーのレベル")]
        public XorInt m_level;

        [SerializableField("x"), TemporaryOptional]
        protected XorFloat m_x;

        [SerializableField("y"), TemporaryOptional]
        protected XorFloat m_y;

        [SerializableField("target", "ターゲット建物"), TemporaryOptional]
        protected CollectionManager<BuildingModel>.Ref m_target;

        public AttackerGenerateAction()
        {
        }

        public AttackerGenerateAction(BuildingModel building, AttackerDef attacker, int level, Vector2 pos, BuildingModel target)
            : base(building)
        {
            m_attacker = attacker.Reference;
            // The level and the position are kept as XorInt and XorFloat and are cast back to int
            // and float in Execute.
            m_level = (XorInt) level;
            m_target = new CollectionManager<BuildingModel>.Ref(target);
            m_x = (XorFloat) pos.x;
            m_y = (XorFloat) pos.y;
        }

        public override bool PrepareImpl(UserModel context)
        {
            // The counter and timestamp are updated in Prepare, before Execute has checked the
            // target building.
            var target = GetValue(Session.current.buildings);
            if (target == null || target.generateAttackerAbility == null)
            {
                return false;
            }

            target.generateAttackerAbility.generateAttackerCount += 1;
            target.generateAttackerAbility.lastGenerateAt = TimeProvider.time;
            Lock(target);
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(Session.current.buildings);
            // The resolved target is used only for the existence check; the model receives the
            // stored reference m_target.
            var target = m_target.GetValue(currentSession.buildings);
            if (building == null || target == null)
            {
                return false;
            }

            var model = new AttackerModel(m_hash, m_attacker.Value, (int) m_level, user, (float) m_x, (float) m_y, m_target);
            currentSession.attackers.Add(model);
            currentSession.attackers.Emit(Attackers.EventType.CREATE, model, user);
            currentSession.SetDirty();
            return true;
        }
    }

    static class AttackerGenerateActionExtensions
    {
        public static AttackerGenerateAction generateAttacker(this IHasUserExecutor user, BuildingModel building, AttackerDef attacker, int level, Vector2 pos, BuildingModel target)
        {
            var action = new AttackerGenerateAction(building, attacker, level, pos, target);
            return user.Execute(action);
        }
    }
}
