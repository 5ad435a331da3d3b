/*
 * Removes a finished area ability from the session. Prepare fails if the ability is gone or
 * already locked. Otherwise it locks the ability and defers to the base Prepare. Execute removes
 * the ability and returns false if it has disappeared in the meantime.
 */
namespace President.Models
{
    [PresidentAction(ActionType.Ability_areaComplete)]
    [MultiPlayAction(false)]
    [DontBuffer]
    public class FinishAreaAbilityAction : SingleTargetAction<AreaAbilityModel>
    {
        public FinishAreaAbilityAction()
        {
        }

        public FinishAreaAbilityAction(AreaAbilityModel ability)
            : base(ability)
        {
        }

        public override bool PrepareImpl(UserModel context)
        {
            var ability = GetValue(currentSession.abilities);
            if (ability == null) return false;
            // The lock check means that while one action holds the lock on an ability, a second
            // finish for the same ability fails in Prepare.
            if (IsLocked(ability)) return false;
            Lock(ability);
            return base.PrepareImpl(context);
        }

        public override bool ExecuteImpl(UserModel context)
        {
            var ability = GetValue(currentSession.abilities);
            if (ability != null)
            {
                currentSession.abilities.Remove(ability);
            }
            else
            {
                return false;
            }

            return true;
        }
    }

    static class FinishAreaAbilityActionExtensions
    {
        public static FinishAreaAbilityAction AreaAbilityFinish(this UserModel user, AreaAbilityModel ability)
        {
            return user.Execute(new FinishAreaAbilityAction(ability));
        }
    }

}
