/*
 * Applies an attacker's plain attack damage to a set of target attackers. Prepare locks both the
 * targets and the attacker. Execute stamps the attack time, then for each target that still exists
 * and is alive it subtracts the damage, emits a DAMAGE event and finishes the target once its hp
 * reaches zero or below. A single ATTACK_DEFENDER event on the attacker follows the loop.
 */
namespace President.Models
{
    using System.Linq;

    [PresidentAction(ActionType.Attacker_attackDefender, "アタッカーがディフェンダーにダメージを与える")]
    [MultiPlayAction(false)]
    public class AttackerAttackDefenderAction : SingleTargetAction<AttackerModel>
    {
        [SerializableField("damage", "ダメージ")]
        protected int m_damage;

        [SerializableField("targetAttackers", "ダメージを受けるアタッカー")]
        protected System.Collections.Generic.List<CollectionManager<AttackerModel>.Ref> m_attackers;

        public AttackerAttackDefenderAction()
        {
        }

        public AttackerAttackDefenderAction(AttackerModel attacker, System.Collections.Generic.IEnumerable<AttackerModel> targets)
            : base(attacker)
        {
            // The damage is fixed at construction from the level definition, with none of the
            // power or water bonuses used against buildings.
            m_damage = attacker.levelDef.attackDamage;
            m_attackers = targets.Reference().ToList();
        }

        public override bool PrepareImpl(UserModel context)
        {
            this.Lock(m_attackers.Values(currentSession.attackers));
            Lock(GetValue(currentSession.attackers));
            return true;
        }

        public override bool ExecuteImpl(UserModel context)
        {
            var attacker = GetValue(currentSession.attackers);
            if (attacker == null)
            {
                return false;
            }
            attacker.lastAttackAt = TimeProvider.time;
            var attackers = m_attackers.Values(currentSession.attackers).ToList();
            foreach (var target in attackers)
            {
                // Missing or dead targets are skipped. For example, a target at 30 hp hit for 50
                // drops to -20 and is finished once; any later hit in the same list skips it.
                if (target == null || target.hp <= 0)
                {
                    continue;
                }

                target.hp -= m_damage;
                // Each DAMAGE event carries the whole target list, not only the target that was
                // hit.
                target.Emit(new AttackerModel.Event(AttackerModel.EventType.DAMAGE, target, attackers));
                if (target.hp <= 0)
                {
                    // Finish is called here whether or not the action is remote.
                    context.Finish(target);
                }
            }
            attacker.Emit(new AttackerModel.Event(AttackerModel.EventType.ATTACK_DEFENDER, attacker, attackers));

            currentSession.SetDirty();

            return true;
        }
    }

    public static class AttackerAttackDefenderActionExtensions
    {
        public static AttackerAttackDefenderAction AttackDefender(this UserModel user, AttackerModel attacker, System.Collections.Generic.IEnumerable<AttackerModel> targets)
        {
            return user.Execute(new AttackerAttackDefenderAction(attacker, targets));
        }
    }
}
