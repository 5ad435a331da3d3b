/*
 * Points an attacker at another attacker as its target. The flow matches the building-target
 * action: only the source attacker is locked, and the target is resolved from the session
 * attackers at execute time. A missing source or target makes the action return false. The change
 * is made inside a Modify scope on the attackers collection and is followed by the same
 * CHANGE_TARGET event that building retargeting uses.
 */
namespace President.Models
{

    [PresidentAction(ActionType.Attacker_changeTargetDefender, "ディフェンダーの目標を変更")]
    [MultiPlayAction(false)]
    public class AttackerChangeTargetDefenderAction : SingleTargetAction<AttackerModel>
    {
        [SerializableField("target", "目標アタッカー"), TemporaryOptional] protected CollectionManager<AttackerModel>.Ref m_target;

        public AttackerChangeTargetDefenderAction()
        {
        }

        public AttackerChangeTargetDefenderAction(AttackerModel attacker, AttackerModel target)
            : base(attacker)
        {
            m_target = new CollectionManager<AttackerModel>.Ref(target);
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(GetValue(currentSession.attackers));
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var attacker = GetValue(currentSession.attackers);
            // The target is looked up in the attackers collection, not in the buildings
            // collection, and it is not locked in Prepare.
            var target = m_target.GetValue(currentSession.attackers);
            if (attacker == null || target == null)
            {
                return false;
            }
            using (currentSession.attackers.Modify(attacker))
            {
                attacker.SetTargetAttacker(target);
            }
            attacker.Emit(AttackerModel.EventType.CHANGE_TARGET);
            currentSession.SetDirty();
            return true;
        }
    }
    public static class AttackerChangeTargetDefenderActionExtensions
    {
        public static AttackerChangeTargetDefenderAction ChangeTargetDefender(this UserModel user, AttackerModel model, AttackerModel target)
        {
            return user.Execute(new AttackerChangeTargetDefenderAction(model, target));
        }
    }
}
