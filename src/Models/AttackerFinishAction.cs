/*
 * Removes an attacker from the session. If the attacker still has hp and was created by a building
 * that still exists with a defense ability, that ability's created-defender count is lowered by
 * one. Attackers removed after dying do not lower the count. The attacker is then taken out of the
 * session collection, given the removal delay and deleted.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Attacker_finish, "アタッカーをフィールドから削除")]
    [MultiPlayAction(false)]
    public class AttackerFinishAction : SingleTargetAction<AttackerModel>
    {
        [SerializableField("delay", "実際に画面から消えるまでのディレイ"), TemporaryOptional] protected float m_delay;

        public AttackerFinishAction()
        {
        }

        public AttackerFinishAction(AttackerModel attacker, float delay)
            : base(attacker)
        {
            m_delay = delay;
        }

        public override bool PrepareImpl(UserModel user)
        {
            Lock(GetValue(currentSession.attackers));
            return true;
        }

        public override bool ExecuteImpl(UserModel user)
        {
            var attacker = GetValue(currentSession.attackers);
            if (attacker == null)
            {
                return false;
            }

            // createBy must be non-null before it is resolved. An attacker at zero hp or below
            // skips the count change entirely.
            if (attacker.hp > 0 && attacker.createBy != null)
            {
                // The creating building may no longer exist.
                var building = attacker.createBy.GetValue(currentSession.buildings);
                var ability = building != null ? building.defenseBuildingAbility : null;
                if (ability != null)
                {
                    ability.createDefenderCount -= 1;
                }
            }

            currentSession.attackers.Remove(attacker);
            // The delay is stored on the model just before Delete. The extension method defaults
            // it to 0.
            attacker.delay = m_delay;
            attacker.Delete();
            currentSession.SetDirty();
            return true;
        }
    }

    public static class AttackerFinishActionExtensions
    {
        public static AttackerFinishAction Finish(this UserModel user, AttackerModel model, float delay = default(float))
        {
            return user.Execute(new AttackerFinishAction(model, delay));
        }
    }
}
