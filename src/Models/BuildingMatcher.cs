/*
 * Selects buildings by optional criteria: a specific building definition, a building type, a
 * passive skill, a completion state, a to-be-grown flag and whether a secondary product is in
 * stock. Match(BuildingModel) first checks the definition-level criteria through
 * Match(BuildingDef), then the model's state and product state, and all of them must pass. First,
 * FirstOrDefault and GetAll apply that predicate to a sequence. The fields are set by
 * serialization or the constructor and are only read afterwards.
 */
namespace President.Models
{
    using System;
    using System.Linq;
    using System.Collections.Generic;


    using President.Models.Defs;

    [Describe("建物のコレクションから特定の建物を抽出するためのデータ構造です。")]
    public class BuildingMatcher
    {
        [SerializableField("building")]
        [Optional]
        private Def<BuildingDef>.Ref m_targetBuilding;

        [Optional]
        [SerializableField("type")]
        private Def<BuildingTypeDef>.Ref m_targetType;

        [SerializableField("passiveSkill")]
        [Optional]
        private PassiveSkillType m_passiveSkillType;

        [SerializableField("state")]
        [Optional]
        private BuildingMatcherState m_state;

        [Optional]
        [Obsolete]
        [SerializableField("toBeGrown", "成長する予定の建物")]
        private bool m_toBeGrown;

        [SerializableField("productState", "二次生産の状態")]
        [Optional]
        private BuildingProductState m_productState;

        public BuildingMatcher()
        {
        }

        public BuildingMatcher(Def<BuildingDef>.Ref building, Def<BuildingTypeDef>.Ref type, BuildingMatcherState state = BuildingMatcherState.ANY)
        {
            this.m_targetBuilding = building;
            this.m_targetType = type;
            this.m_state = state;
        }

        public PassiveSkillType passiveSkillType { get { return this.m_passiveSkillType; } }

        public bool Match(BuildingDef building)
        {
            // Each criterion is skipped when unset: an empty building or type reference, or a NONE
            // skill. Building and type are compared by reference identity, and the skill matches
            // if any of the building's passive skills has that identifier.
            return ((this.m_targetBuilding.IsEmpty() || (object)this.m_targetBuilding.Value == (object)building) && (this.m_passiveSkillType == PassiveSkillType.NONE || building.passiveSkills.Any(x => x.descDef.identifier == this.m_passiveSkillType))) && (this.m_targetType.IsEmpty() || (object)this.m_targetType.Value == (object)building.type);
        }

        public string GetMatchName()
        {
            // Prefers the specific building's name and falls back to the type's name when no
            // building is set.
            return (m_targetBuilding == null || m_targetBuilding.IsEmpty()) ? m_targetType.Value.name : m_targetBuilding.Value.name;
        }

        private bool MatchState(BuildingModel building)
        {
            if (building == null)
            {
                return false;
            }

            // When m_toBeGrown is set, only buildings flagged toBeGrown pass, before the state is
            // checked.
            if (!building.toBeGrown && m_toBeGrown)
            {
                return false;
            }
            
            if (this.m_state == BuildingMatcherState.ANY)
            {
                return true;
            }
            if (building.completed && m_state == BuildingMatcherState.COMPLETED)
            {
                return true;
            }
            if (!building.completed && m_state == BuildingMatcherState.INCOMPLETED)
            {
                return true;
            }

            // State values other than ANY, COMPLETED and INCOMPLETED reach here and do not match.
            return false;
        }

        private bool MatchProductState(BuildingModel building)
        {
            if (building == null)
            {
                return false;
            }

            if (this.m_productState == BuildingProductState.ANY)
            {
                return true;
            }

            // Every product state other than ANY is handled the same way: the building needs a
            // product item holding more than zero items.
            return (building.productItem != null && building.productItem.GetItemNum() > 0);
        }

        public bool Match(BuildingModel building)
        {
            if (building == null)
            {
                return false;
            }

            // Short-circuits, so the model's state and product are checked only after the
            // definition matches.
            return this.Match(building.def) && this.MatchState(building) && this.MatchProductState(building);
        }

        public BuildingModel First(IEnumerable<BuildingModel> buildings)
        {
            // LINQ First throws InvalidOperationException when no building matches; FirstOrDefault
            // below returns null instead.
            return buildings.First(x => this.Match(x));
        }

        public BuildingModel FirstOrDefault(IEnumerable<BuildingModel> buildings)
        {
            return buildings.FirstOrDefault(x => this.Match(x));
        }

        public IEnumerable<BuildingModel> GetAll(IEnumerable<BuildingModel> buildings)
        {
            // Deferred: Match runs only when the result is enumerated, against the buildings'
            // state at that time.
            return buildings.Where(x => this.Match(x));
        }
    }
}
