/*
 * Builds an attack login locally from the given objects instead of deserialized data, filling the
 * RivalCityLoginModel fields. The given user acts as both the login user and the town owner. Head
 * buildings get a parameter definition chosen by the session user's IsBillCompany result. One area
 * at the given range is created and tied to the user's current area hash. The model reports itself
 * as pseudo and not multi.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Tutorial;
using President.Models.Defs;

namespace President.Models
{

    public class PseudoAttackLoginModel : RivalCityLoginModel
    {
        SerializableAsset<Instructions>.Ref m_instructions;

        Def<SceneDef>.Ref m_scene;

        public PseudoAttackLoginModel(UserModel user, 
                                      Buildings buildings,
                                      SerializableAsset<Instructions>.Ref nextInstructions,
                                      UserModel originalUser, 
                                      Def<SceneDef>.Ref scene, int areaRange,
                                      List<ItemModel> attackers, TimeSpan duration)
        {
            m_user = user;
            m_self = user;

            m_buildings = buildings;
            foreach (var head in m_buildings.Where(x => x.IsHead()))
            {
                head.buildingParam = (Session.current.user.IsBillCompany()) ? Def<BuildingParameterDef>.Get(5010001) : Def<BuildingParameterDef>.Get(27201);
            }
            
            m_instructions = nextInstructions;
            m_scene        = scene;

            m_reservedHappening = new List<HappeningReservedModel>();

            m_areas = new Areas();
            var area = new AreaModel(Def<AreaDef>.Get(1),areaRange);
            ((IHashSettable)area).SetHash(m_user.currentAreaHash);
            m_areas.Add(area);

            m_happenings      = new Happenings();

            this.originalUser = originalUser;

            foreach(var attacker in attackers)
            {
                // Adds each attacker to the passed user's items with its count cast to uint, so
                // the caller's user object is modified.
                user.items.Add(attacker.item, (uint)attacker.count);
            }
            m_attackTimeDuration = duration;
            
        }

        public override bool isMulti{ get{ return false; } }
        public override bool isPseudo{ get{ return true; } }
        public override Instructions instructions { get { return(m_instructions != null) ? m_instructions.value : null; } }
        public UserModel originalUser{ get; private set; }
        public override int compatibleVersion{ get{ return App.Env.compatibilityVersion; } }
        /// <summary>
        /// Reads m_scene directly, so check hasScene first; with a null reference this getter
        /// cannot return a scene.
        /// </summary>
        public SceneDef scene{ get{ return m_scene.Value; } }
        public bool hasScene{ get{ return m_scene != null; } }
    }
}
