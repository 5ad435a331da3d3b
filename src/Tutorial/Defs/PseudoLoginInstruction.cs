/*
 * Replaces the running game with a scripted multi-user session built entirely from serialized
 * data. Process unlocks the ActionSender, then builds several pseudo users from UserInstance
 * entries, each based on the current session's user. It also builds finished BuildingModels from
 * BuildingInstance entries and an area setting anchored at the current time. All of this goes into
 * a PseudoLoginModel, which is wrapped in an initialized Session and passed to
 * Main.PseudoMultiPlayStart. UserInstance and BuildingInstance are the serialized blueprints that
 * the attack variant reuses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Views;
using President.App;
using President.Models.Defs;
using PlayerPrefs = President.PlayerPrefs;
namespace President.Tutorial.Defs {
    [Describe("廃止予定/疑似ログイン")]
    [SubClass(TutorialInstructionType.PSEUDO_LOGIN)]
    public class PseudoLoginInstruction : TutorialInstruction {
        [SerializableField("users")]
        List<UserInstance> m_users;
        [SerializableField("buildings")]
        List<BuildingInstance> m_buildings;
        [SerializableField("eventPanels")]
        List<President.Models.EventPanel> m_eventPanels;
        [SerializableField("nextInstructions")]
        [Optional]
        President.Models.SerializableAsset<Instructions>.Ref m_nextInstructions;
        [SerializableField("areaRange")]
        int m_areaRange;
        [SerializableField("inviolableAreas")]
        List<President.Models.InviolableArea> m_inviolableAreas;
        [SerializableField("duration")]
        System.TimeSpan m_duration;
        [SerializableField("settings")]
        AreaSettingModel m_areaSettingModel;
        [SerializableField("scene", "勝利した時に達成するSceneId")]
        [TemporaryOptional]
        Def<SceneDef>.Ref m_scene;
        [SerializableField("teams")]
        [Optional]
        Teams m_teams = new Teams();
        public PseudoLoginInstruction() {
        }
        public override void Execute(TutorialController controller) {
            controller.StartCoroutine(Process(controller));
        }
        IEnumerator Process(TutorialController controller) {
            // ロックを解除しとく
            if (SingletonBehaviour<ActionSender>.Instance.IsLocked()) {
                SingletonBehaviour<ActionSender>.Instance.Unlock();
            }
            var lastUser = Session.current.user;
            // Every pseudo user shares the same lastUser and duration, so all inheritance flags
            // read from the one real user.
            var users = (from x in m_users select x.Create(lastUser, m_duration)).ToList();
            for (int i = 0; i < users.Count; i++) {
                // Colour type follows list order: with three users the values are 0, 1 and 2.
                users[i].colorType = i;
            }
            var models = (from x in m_buildings select x.Create()).ToList();
            // Copies the serialized setting, tied to the current time and the scenario duration.
            var setting = new AreaSettingModel(m_areaSettingModel, TimeProvider.time, m_duration);
            models.ForEach(x => {
                x.completed = true;
                x.ResetTimeParameters();
            });

            var login = new PseudoLoginModel(
                users: users,
                buildings: new Buildings(models),
                eventPanel: new EventPanelDataModel(m_eventPanels),
                inviolableAreas: m_inviolableAreas,
                nextInstructions: m_nextInstructions,
                areaSetting: setting,
                scene: m_scene,
                originalUser: lastUser,
                teams: m_teams,
                areaRange: m_areaRange);
            var session = new Session(login);
            session.Initialize();

            // The session goes straight to multiplay start; no separate AcquireLoginModel call
            // happens here.
            SingletonBehaviour<Main>.Instance.PseudoMultiPlayStart(session);
            yield break;
        }
        public override IEnumerator Wait() {
            yield break;
        }
    }

    /// <summary>
    /// Serialized placement of one building: its definition, grid cell, rotation and owner index.
    /// </summary>
    class BuildingInstance {
        [SerializableField("building")]
        Def<BuildingDef>.Ref m_building;
        [SerializableField("x")]
        public XorInt x;
        [SerializableField("y")]
        public XorInt y;
        [SerializableField("rotated")]
        public bool rotated;
        [SerializableField("user")]
        public XorInt user;

        public BuildingInstance() {
        }
        public BuildingModel Create() {
            // Each call gets a new hash from the default generator, so two Create calls give
            // distinct models. The owner is the serialized index wrapped in a Users.Ref.
            return new BuildingModel(m_building.Value.defaultParam, x, y, rotated, HashGenerator.defaultGenerator.Generate(), new Users.Ref(user), 0);
        }
    }

    /// <summary>
    /// Serialized blueprint for a pseudo user. Each inherit flag swaps a fixed value for the
    /// matching value of the real user.
    /// </summary>
    class UserInstance {
        [SerializableField("id", "疑似ユーザのID")]
        protected int m_id;
        [SerializableField("name", "疑似ユーザの名前")]
        [Optional]
        protected TranslateModel m_name;
        [SerializableField("inheritName", "名前を本物のユーザから継承する")]
        [Optional]
        protected bool m_inheritName;
        [SerializableField("buildingColor", "建物カラー")]
        protected ColorModel m_buildingColor;
        [SerializableField("nameColor", "名前の色")]
        protected ColorModel m_nameColor;
        [SerializableField("level", "レベル")]
        [Optional]
        protected Def<LevelDef>.Ref m_level;
        [SerializableField("inheritLevel", "レベルを本物のユーザから継承する")]
        [Optional]
        protected bool m_inheritLevel;
        [SerializableField("inheritReservation")]
        [Optional]
        protected bool m_inheritReservation;
        [SerializableField("coin", "コイン")]
        protected int m_coin;
        [SerializableField("gold", "ゴールド")]
        protected int m_gold;
        [SerializableField("point", "バトルポイント")]
        protected int m_point;
        [SerializableField("isNpc", "NPCフラグ")]
        protected bool m_isNpc;
        [SerializableField("npcParameter", "NPCのパラメータ")]
        [Optional]
        protected NpcParameter m_npcParameter;
        [SerializableField("inheritPassport")]
        [Optional]
        protected bool m_inheritPassport;
        [SerializableField("visitorId")]
        [Optional]
        protected int m_visitorId;
        [SerializableField("teamId")]
        [Optional]
        public XorInt m_teamId;
        public UserInstance() {
        }
        public NpcParameter npcParameter {
            get {
                return m_npcParameter;
            }
        }
        /// <summary>
        /// Each field is chosen from lastUser or from the serialized value. For example, with
        /// m_inheritName true and m_inheritLevel false, the name comes from lastUser and the level
        /// from m_level. Reservations come from the real deck only when m_inheritReservation is
        /// set; otherwise they are null. The passport falls back to a new one built from
        /// m_visitorId. The company is always taken from lastUser.
        /// </summary>
        public UserModel Create(UserModel lastUser, System.TimeSpan duration) {
            return new UserModel(
                id: m_id,
                name: m_inheritName ? lastUser.name : (string)m_name,
                buildingColor: m_buildingColor,
                nameColor: m_nameColor,
                level: m_inheritLevel ? lastUser.level.Reference : m_level,
                coin: m_coin,
                gold: m_gold,
                point: m_point,
                isNpc: m_isNpc,
                passport: m_inheritPassport ? lastUser.passport : new PassportModel(m_visitorId),
                reservedBuildings: m_inheritReservation ? lastUser.deck.ToReservation(lastUser, TimeProvider.time, duration, 5).ToList() : null,
                npcParam: m_npcParameter,
                company: lastUser.company.Reference);
        }
    }
}
