/*
 * Builds a multi-area login locally from supplied objects instead of deserialization. The first
 * user becomes self and the rest become otherUsers; the first of those is renamed according to the
 * session user's IsBillCompany result. Head buildings get a parameter definition chosen by the
 * same check. One area at areaRange, default 10, is created with the current area hash. The model
 * reports itself as both multi and pseudo.
 */
using System.Linq;
using System.Collections.Generic;
using President.Tutorial;
using President.Models.Defs;

namespace President.Models
{
    public class PseudoLoginModel : LoginModel
    {
        private UserModel m_user;
        private List<UserModel> m_otherUsers;
        private EventPanelDataModel m_eventPanel;
        private AreaSettingModel m_areaSetting;
        private SerializableAsset<Instructions>.Ref m_instructions;
        protected Teams m_teams;
        private List<InviolableArea> m_inviolableAreas;

        Def<SceneDef>.Ref m_scene;

        public PseudoLoginModel(
            List<UserModel> users,
            Buildings buildings,
            EventPanelDataModel eventPanel,
            List<InviolableArea> inviolableAreas,
            SerializableAsset<Instructions>.Ref nextInstructions,
            AreaSettingModel areaSetting,
            Def<SceneDef>.Ref scene,
            UserModel originalUser,
            Teams teams,
            int areaRange = 10)
        {
            // users needs at least one element, since First throws on an empty sequence; with
            // exactly one user, otherUsers ends up empty.
            m_user = users.First();
            m_otherUsers = users.Skip(1).ToList();

            // The guard lets a single-user list skip the rename instead of indexing an empty list.
            if (m_otherUsers.Count > 0)
            {
                m_otherUsers[0].name = (Session.current.user.IsBillCompany()) ? "Penny" : "Lucy";
            }
            m_buildings = buildings;

            // Only buildings whose IsHead returns true get the replaced parameter; all others keep
            // theirs.
            foreach (var head in m_buildings.Where(x => x.IsHead()))
            {
                head.buildingParam = Session.current.user.IsBillCompany() ? Def<BuildingParameterDef>.Get(27201):Def<BuildingParameterDef>.Get(5010001);
            }
            
            m_eventPanel       = eventPanel;
            m_inviolableAreas       = inviolableAreas;

            m_areas = new Areas();
            var area = new AreaModel(Def<AreaDef>.Get(1),areaRange);
            ((IHashSettable)area).SetHash(user.currentAreaHash);
            m_areas.Add(area);
            m_instructions = nextInstructions;
            m_reservedHappening = new List<HappeningReservedModel>();
            m_happenings = new Happenings();
            m_areaSetting = areaSetting;
            m_scene = scene;
            this.originalUser = originalUser;
            m_teams = teams;
        }

        public override UserModel self { get{ return m_user; } }
        public override bool isMulti { get{ return true; } }
        public override bool isPseudo { get{ return true; } }
        public override List<UserModel> otherUsers { get { return m_otherUsers; } }
        public override EventPanelDataModel eventPanel { get { return m_eventPanel; } }
        public override AreaSettingModel areaSetting { get { return m_areaSetting; } }
        public override Instructions instructions { get { return(m_instructions != null) ? m_instructions.value : null; } }
        public override Teams teams { get { return m_teams; } }
        public override List<InviolableArea> inviolableAreas { get { return m_inviolableAreas; } }

        public UserModel originalUser{ get; private set; }
        public override int compatibleVersion{ get{ return App.Env.compatibilityVersion; } }
        /// <summary>
        /// Reads m_scene directly, so callers should check hasScene before reading scene.
        /// </summary>
        public SceneDef scene{ get{ return m_scene.Value; } }
        public bool hasScene{ get{ return m_scene != null; } }

    }
}
