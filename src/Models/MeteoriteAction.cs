/*
 * Clears the broken buildings inside an area ability's area. The constructor takes a snapshot of
 * the session user's broken buildings in that area. Prepare locks each listed building that still
 * exists and defers to the base Prepare. Execute passes the list, the context user and the session
 * to BrokenBuildings.
 */
namespace President.Models
{
    using System.Collections.Generic;
    using System.Linq;

    [PresidentAction(ActionType.Ability_meteorite)]
    [MultiPlayAction(false)]
    [DontBuffer]
    public class MeteoriteAction : SingleTargetAction<AreaAbilityModel>
    {
        [Optional, SerializableField("deleteBuildingList")]
        public List<SetBuildingAbility> deleteBuildingList = new List<SetBuildingAbility>();

        public MeteoriteAction()
        {
        }

        public MeteoriteAction(AreaAbilityModel ability)
            : base(ability)
        {
            // The list is built from currentSession.user at construction, not from the user later
            // passed to Prepare or Execute.
            var user = currentSession.user;
            deleteBuildingList =
                user.buildings.GetBrokenBuildings(currentSession, ability.area)
                    .ToList();
        }

        public override bool PrepareImpl(UserModel context)
        {
            foreach (var setBuilding in deleteBuildingList)
            {
                // Buildings that no longer exist are skipped when locking, but they stay in the
                // list passed to Execute.
                var building = setBuilding.buildingHash.GetValue(context.buildings);
                if (building != null)
                {
                    Lock(building);
                }
            }
            return base.PrepareImpl(context);
        }

        public override bool ExecuteImpl(UserModel context)
        {
            deleteBuildingList.BrokenBuildings(context, currentSession);
            return true;
        }
    }

    static class MeteoriteActionExtensions
    {
        public static MeteoriteAction AreaMeteorite(this UserModel user, AreaAbilityModel ability)
        {
            return user.Execute(new MeteoriteAction(ability));
        }
    }
}
