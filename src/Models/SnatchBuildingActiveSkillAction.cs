/*
 * Transfers ownership of chosen buildings to the acting user once the skill's invoke callback
 * runs. Targets travel as SendData entries, each holding a building reference and the building's
 * version taken at construction. ExecuteImpl resolves those targets, starts the cool time and
 * emits SKILL_INVOKE with two callbacks. The fourth argument locks session actions, grid input and
 * UI input; the third performs the ownership change and releases those same three locks.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
    [MultiPlayAction(true)]
    [PresidentAction(ActionType.BuildingSkill_snatchBuildings, "自身以外の建物を自分の物にする")]
    public class SnatchBuildingActiveSkillAction : SingleTargetAction<BuildingModel>
    {
        public class SendData
        {
            [SerializableField("hash")]
            public CollectionManager<BuildingModel>.Ref targetBuilding;
            [SerializableField("version")]
            protected XorInt m_version;
            public SendData()
            {

            }
            public SendData(BuildingModel model)
            {
                targetBuilding = new CollectionManager<BuildingModel>.Ref(model);
                m_version = new XorInt(model.version);
            }
        }
        /// <summary>
        /// Serialized as "buildings" and resolved against user.buildings at execution, not at
        /// construction.
        /// </summary>
        [SerializableField("buildings")]
        protected List<SendData> m_targetBuildings;
        public SnatchBuildingActiveSkillAction()
        {

        }
        public SnatchBuildingActiveSkillAction(BuildingModel building, List<BuildingModel> targets) : base(building)
        {
            m_targetBuildings = targets.Select(x => new SendData(x)).ToList();
        }
        public override bool ExecuteImpl(UserModel user)
        {
            var building = GetValue(user.buildings);
            building.SetActiveSkillCoolTimeStart(TimeProvider.time);
            var targets = new List<BuildingModel>();
            // Targets that no longer resolve are dropped. The remaining list is used both for the
            // event and for the ownership change.
            foreach (var item in m_targetBuildings)
            {
                var targetBuilding = item.targetBuilding.GetValue(user.buildings);
                if(targetBuilding != null)
                {
                    targets.Add(targetBuilding);
                }
            }
            // Deferred: ownership has not changed when ExecuteImpl returns, only when the callback
            // runs.
            var buildingModelOperation = new System.Action(() =>
            {
                foreach (var targetBuilding in targets)
                {
                    // Each building's version is updated before its owner changes.
                    targetBuilding.UpdateVersion();
                    user.buildings.ChangeOwner(targetBuilding, new Users.Ref(user));
                }
            });

            user.Emit(UserModel.EventType.SKILL_INVOKE, new Grid.SkillInvokeContext(
                building, targets,
                () => {
                    // The ownership change runs before the locks are released, so input stays
                    // blocked until every target has moved.
                    buildingModelOperation.SafeInvoke();
                    Grid.GridInput.Instance.locker.Unlock();
                    GameUI.Instance.UnlockInput();
                    Session.current.ActionUnlock();
                },
                () =>
                {
                    // Locks the same three things that the other callback unlocks.
                    Session.current.ActionLock();
                    Grid.GridInput.Instance.locker.Lock();
                    GameUI.Instance.LockInput();
                }
            ));
            return true;
        }
    }

    internal static class SnatchBuildingActiveSkillActionExtensions
    {
        public static SnatchBuildingActiveSkillAction GetSnatchBuildings(this IHasUserExecutor user, BuildingModel skill, List<BuildingModel> targets)
        {
            return UserActionExecutions.Execute(user, new SnatchBuildingActiveSkillAction(skill, targets));
        }
    }
}
