/*
 * Replaces an attacker's movement path. Prepare locks the attacker. Execute looks the attacker up
 * again in the current session, sets the path stamped with the current time, emits CHANGE_PATH and
 * marks the session dirty. If the attacker has gone, the action returns false and nothing changes.
 */
namespace President.Models
{
    using System.Collections.Generic;
    using UnityEngine;

    [PresidentAction(ActionType.Attacker_changePath, "アタッカーの移動経路を更新")]
    [MultiPlayAction(false)]
    public class AttackerChangePathAction : SingleTargetAction<AttackerModel>
    {
        [SerializableField("path", "パス")]
        protected List<Vector2> m_path;

        public AttackerChangePathAction()
        {
        }

        public AttackerChangePathAction(AttackerModel attacker, List<Vector2> path)
            : base(attacker)
        {
            // The list is kept by reference, so any changes the caller makes to it later show up
            // in the action.
            m_path = path;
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
            attacker.SetPath(m_path, TimeProvider.time);
            attacker.Emit(AttackerModel.EventType.CHANGE_PATH);
            currentSession.SetDirty();
            return true;
        }
    }
    public static class AttackerChangePathActionExtensions
    {
        public static AttackerChangePathAction ChangePath(this UserModel user, AttackerModel model, List<Vector2> path)
        {
            return user.Execute(new AttackerChangePathAction(model, path));
        }
    }
}
