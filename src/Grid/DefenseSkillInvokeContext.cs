using President.Models;
using President.Models.Defs;

namespace President.Grid
{
    /// <summary>
    /// Skill effect of a defence building: the specialist comes from its defence passive skill,
    /// not from an active skill.
    /// </summary>
    public class DefenseSkillInvokeContext : SkillInvokeContext
    {
        private StaffDef m_staff;

        public DefenseSkillInvokeContext(BuildingModel invokeBuilding, StaffDef staff)
            : base(invokeBuilding, null)
        {
            m_staff = staff;
        }

        public override StaffDef staff
        {
            get { return m_staff; }
        }
    }
}
