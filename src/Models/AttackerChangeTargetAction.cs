/*
 * Points an attacker at a new target building. Prepare locks only the attacker; the building is
 * resolved at execute time, and if either the attacker or the building has gone the action returns
 * false without changes. The new target is set inside a Modify scope on the attackers collection,
 * and CHANGE_TARGET is emitted afterwards.
 */
namespace President.Models
{

    [PresidentAction(ActionType.Attacker_changeTarget, "アタッカーの目標を変更")]
    [MultiPlayAction(false)]
    public class AttackerChangeTargetAction : SingleTargetAction<AttackerModel>
    {
        /// <summary>
        /// The target is stored as a collection reference and resolved against the session
        /// buildings when Execute runs.
        /// </summary>
        [SerializableField("target", "目標建物"), TemporaryOptional] protected CollectionManager<BuildingModel>.Ref m_target;

        public AttackerChangeTargetAction()
        {
        }

        public AttackerChangeTargetAction(AttackerModel attacker, BuildingModel target)
            : base(attacker)
        {
            m_target = new CollectionManager<BuildingModel>.Ref(target);
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(GetValue(currentSession.attackers));
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var attacker = GetValue(currentSession.attackers);
            var building = m_target.GetValue(currentSession.buildings);
            if (attacker == null || building == null)
            {
                return false;
            }
            // The Modify scope wraps only the target change. The event and the dirty flag come
            // after the scope has closed.
            using (currentSession.attackers.Modify(attacker))
            {
                attacker.SetTargetBuilding(building);
            }
            attacker.Emit(AttackerModel.EventType.CHANGE_TARGET);
            currentSession.SetDirty();
            return true;
        }
    }
    public static class AttackerChangeTargetActionExtensions
    {
        public static AttackerChangeTargetAction ChangeTarget(this UserModel user, AttackerModel model, BuildingModel building)
        {
            return user.Execute(new AttackerChangeTargetAction(model, building));
        }
    }
}
