/*
 * Builds the data shown in a building's info window from a building definition and a model that
 * supplies its current parameters. There are two construction paths. One takes any
 * IHasBuildingParameter and wraps its passive skills as definition-only views. The other takes a
 * placed BuildingModel with its user and wraps the skills as skill models that carry unlock state.
 * Both then pick the attacker list, from a defence passive skill's parameters first and otherwise,
 * for training buildings, from the building's product items at the user's attacker levels; most
 * properties re-read m_def or m_model on each access.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using President.Models.Skills.Passive;

namespace President.ViewModels
{
    public class InfoWindowViewModel : ViewModel
    {
        /// <summary>
        /// Indexed by footprint area (shape width times height); area values with no sprite hold
        /// "__INVALID".
        /// </summary>
        static string[] s_gridSprites =
        {
            "__INVALID", "CB_UI_Sign_Grid01_A_001", "CB_UI_Sign_Grid02_A_001", "__INVALID",
            "CB_UI_Sign_Grid03_A_001", "__INVALID", "CB_UI_Sign_Grid04_A_001", "__INVALID",
            "CB_UI_Sign_Grid08_A_001", "CB_UI_Sign_Grid05_A_001", "__INVALID", "__INVALID",
            "CB_UI_Sign_Grid06_A_001", "__INVALID", "__INVALID", "__INVALID",
            "CB_UI_Sign_Grid07_A_001"
        };

        IHasBuildingParameter m_model;
        BuildingDef m_def;
        List<ViewModel> m_skills = new List<ViewModel>(5);
        /// <summary>
        /// Stays null when the building has neither a defence passive skill nor the
        /// training-building path.
        /// </summary>
        List<AttackerLevelDef> m_attackers;

        public List<ViewModel> skill { get { return m_skills; } }

        public List<FieldTypeViewModel> fieldTypeIcons
        {
            get
            {
                // An empty or missing placable field type list yields a fresh empty list, so a
                // caller always gets a list.
                return m_def.placableFieldType.IsNullOrEmpty() ? Enumerable.Empty<FieldTypeViewModel>().ToList() : m_def.placableFieldType.Select(x => new FieldTypeViewModel(x)).ToList();
            }
        }

        public string gridSprite { get {
            var item = m_def.shape;
            var size = (int)(item.x * item.y);
            // A 2x3 shape gives size 6 and picks entry 6; an area of 17 or more is past the
            // table's 17 entries and returns "__INVALID" instead of throwing.
            return s_gridSprites.LongLength <= size ? "__INVALID" : s_gridSprites[size];
        } }
        public SpriteRepresentation sprite { get { return m_def.icon; } }

        public InfoWindowViewModel(IHasBuildingParameter model)
        {
            m_model = model;
            m_def = model.buildingParam.building;

            var hasError = false;
            // The first skill gets hasError false and every later one true, whatever the skill
            // itself is.
            foreach (var skill in m_def.passiveSkills) {
                m_skills.Add(new SkillDefViewModel(skill, hasError));
                hasError = true;
            }

            // A defence passive skill takes priority over the training-building path, and only the
            // first such skill is used.
            var attackerPassive = m_def.passiveSkills.OfType<AttackDefenseBuildingPassiveSkill>().FirstOrDefault();
            if (attackerPassive != null)
            {
                var param = attackerPassive.skillParam as AttackDefenseBuildingPassiveSkill.AttackDefenseBuildingSkillParam;
                m_attackers = param.attackers.Select(x => AttackerLevelDef.Get(x.def, x.level)).ToList();
            }
            else if (m_def.isTrainingBuilding)
            {
                var attackers = m_model.buildingParam.GetProductItems();
                // Each product item must be a SpecialistItemDef or the cast throws; levels come
                // from the current session's user, not from a passed-in user.
                m_attackers = attackers.Select(x => ((SpecialistItemDef)x.item).attacker).Select(x => Session.current.user.GetAttackerLevel(x.Reference)).ToList();
            }
        }

        public InfoWindowViewModel(UserModel user, Grid.Building building) : this(user, building.buildingModel) { }

        /// <summary>
        /// Constructor for a placed building of a known user; the Grid.Building overload forwards
        /// here with that building's buildingModel.
        /// </summary>
        public InfoWindowViewModel(UserModel user, BuildingModel model)
        {
            m_model = model;
            m_def = model.def;
            var hasError = false;
            foreach(var skill in m_def.passiveSkills) {
				var skillModel = new SkillModelViewModel (user, model, skill, hasError);
				m_skills.Add(skillModel);
				// Each skill after the first gets hasError true exactly when the skill before it
				// is locked.
				hasError = !skillModel.isUnlocked;
            }

            var attackerPassive = model.GetDefenseSkillParam();
            if (attackerPassive != null)
            {
                logger.Error("count" + attackerPassive.attackers.Count);
                m_attackers = attackerPassive.attackers.Select(x => AttackerLevelDef.Get(x.def, x.level)).ToList();
            }
            else if (m_def.isTrainingBuilding)
            {
                var attackers = m_model.buildingParam.GetProductItems();
                // Same as the other constructor's training path, except that levels are read from
                // the given user.
                m_attackers = attackers.Select(x => ((SpecialistItemDef)x.item).attacker).Select(x => user.GetAttackerLevel(x.Reference)).ToList();
            }
        }

        public bool isSpecialist { get { return m_def.activeSkill != null; } }
        public bool isAttackerBuilding { get { return m_def.isTrainingBuilding || m_def.isDefenseBuilding; } }

        /// <summary>
        /// Attacker buildings shift the panel 50 units left; z is -300 in both cases.
        /// </summary>
        public Vector3 panelPosition { get { return new Vector3(isAttackerBuilding ? -50 : 0, 0f, -300); } }

        public StaffDef staff { get { return m_def.activeSkill != null ? m_def.activeSkill.descDef.staff : null; } }

        public bool isUnlockedSpecialist
        {
            get
            {
                // Models other than BuildingModel, such as those passed to the first constructor,
                // count as unlocked.
                var b = m_model as BuildingModel;
                return b == null || b.UnlockActiveSkill();
            }
        }

        public string specialistUnlockLevel
        {
            get
            {
                // Uses the first ReleaseActiveSkillPassiveSkill's level, so level 5 gives "Lv.5";
                // with no such skill the result is an empty string.
                var param = m_def.passiveSkills.OfType<ReleaseActiveSkillPassiveSkill>().FirstOrDefault();
                if (param == null) return string.Empty;
                return "Lv." + param.level;
            }
        }
        public SpriteRepresentation specialistImage { get { return staff != null ? staff.tallImage : null; } }
        public SpriteRepresentation specialistIcon { get { return staff != null ? staff.image : null; } }
        public string specialistName { get { return staff != null ? staff.name : string.Empty; } }
        public string specialistDescription { get { return m_def.activeSkill != null ? m_def.activeSkill.GetDescription() : string.Empty; } }

        public string name { get { return m_def.name; } }

        public IEnumerable<ViewModel> stars
        {
            // The same ViewModel instance is repeated m_def.stars times, so the elements carry no
            // data of their own; a value of 0 yields an empty sequence.
            get { return Enumerable.Repeat(new ViewModel(), m_def.stars); }
        }

        public int needWater
        {
            // Returns the negation of the model's value, so a model value of -4 shows as 4.
            get { return -m_model.GetNeedWater(); }
        }

        public int needElectricity
        {
            get { return -m_model.GetNeedElectricity(); }
        }
        public string level { get { return string.Format("{0}/{1}", m_model.GetLevel(), m_model.GetMaxLevel()); } }
        public bool isLevelMax { get { return m_model.GetLevel() == m_model.GetMaxLevel(); } }

        public string range
        {
            get
            {
                var r = m_model.GetEffectRange();
                var shape = m_model.GetShape(false);
                // The effect range extends r on each side of the footprint: r of (2,1) around a
                // 3x3 shape gives "7x5".
                return string.Format("{0}x{1}", r.x * 2 + shape.x, r.y * 2 + shape.y);
            }
        }

        public ViewModel description
        {
            get { return new BuildingDescriptionViewModel(this, m_model); }
        }

        public string categoryName
        {
            get { return m_model.buildingParam.building.type.name; }
        }

        public Color categoryColor
        {
            get { return m_model.buildingParam.building.type.color; }
        }

        public string attackerTitleText
        {
            // Training buildings get the military title; every other building, defence buildings
            // included, gets the defence title.
            get { return GameString.GetString(m_def.isTrainingBuilding ? Message.Common_msg.MILITARY_NAME : Message.Common_msg.DEFENSE_NAME); }
        }

        public List<AttackerViewModel> attackers
        {
            // A new list of AttackerViewModel objects is built on each read.
            get { return m_attackers.Select(x => new AttackerViewModel(x)).ToList(); }
        }

        /// <summary>
        /// Both constructors return early on null input, leaving the name, sprites and numbers at
        /// their defaults.
        /// </summary>
        public class AttackerViewModel : ViewModel
        {
            string m_name;
            SpriteRepresentation m_icon;
            SpriteRepresentation m_image;
            int m_damage;
            int m_hp;
            string m_description;

            public AttackerViewModel(SpecialistItemDef attacker)
            {
                if (attacker == null) return;
                // Level figures are read from the current session's user.
                var levelAsset = Session.current.user.GetAttackerLevel(attacker.attacker.Reference);
                m_name = attacker.name;
                m_icon = attacker.icon;
                m_image = attacker.attacker.sprite;
                // Damage per second uses the full interval, e.g. 30 damage every 2.5 s
                // gives 30 / 2.5 = 12.
                m_damage = (int)(levelAsset.attackDamage / levelAsset.attackInterval.TotalSeconds);
                m_hp = levelAsset.hp;
                m_description = attacker.attacker.description;
            }

            public AttackerViewModel(AttackerLevelDef def)
            {
                if (def == null) return;
                // Finds the first SpecialistItemDef among all item definitions whose attacker id
                // matches; with no match, every field keeps its default.
                var attacker = Def<ItemDef>.GetAll().OfType<SpecialistItemDef>().FirstOrDefault(x => x.attacker.id == def.attacker.id);
                if (attacker != null)
                {
                    // Unlike the other constructor, this one takes the name from the attacker
                    // rather than from the item.
                    m_name = attacker.attacker.name;
                    m_icon = attacker.icon;
                    m_image = attacker.attacker.sprite;
                    // The int cast truncates, so 10 damage every 3 s gives 3, not 3.33.
                    m_damage = (int)(def.attackDamage / def.attackInterval.TotalSeconds);
                    m_hp = def.hp;
                    m_description = def.attacker.description;
                }
            }

            public string name { get { return m_name; } }
            public SpriteRepresentation icon { get { return m_icon; } }
            public SpriteRepresentation image { get { return m_image; } }
            public int damage { get { return m_damage; } }
            public int hp { get { return m_hp; } }
            public string description { get { return m_description; } }

            public void OnClick()
            {
                // Opens the panel named AttackerInfoPanel with this view model as its data.
                SingletonBehaviour<President.Views.PanelManager>.Instance.Show<BasicPanel>("AttackerInfoPanel", this);
            }
        }
    }
}
