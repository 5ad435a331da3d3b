/*
 * Builds the data for a building's level-up dialog: the current and next level, the upgrade cost,
 * the required items and a list of stat changes. The constructor compares the building as it is
 * now with a temporary model built from the next level's definition, calling the same getters on
 * both and subtracting. Each stat that changes adds one row to parameters, in a fixed order.
 * Attacker gains go into a separate list, with matching invisible placeholder rows at the start of
 * parameters. The cost properties compare the next level's price with the user's coin and battle
 * points, and UpdateSkillDesc cycles through the skills that unlock at the next level.
 */
using President.Models;
using President.Models.Defs;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.ViewModels
{
    public class LevelUpViewModel : ViewModel
    {
        public Command OnClickUpgrade;
        /// <summary>
        /// Starts as an empty delegate, so it can be invoked before any handler is attached; the
        /// other two commands start null.
        /// </summary>
        public Command OnClose = () => { };
        public Command OnClickInfo;

        private BuildingModel m_beforeBuilding;
        private BuildingParameterDef m_afterBuildingDef;
        private UserModel m_user;
        /// <summary>
        /// Index into m_nextSkills used by newSkillDescription; it starts at 0 and only
        /// UpdateSkillDesc moves it.
        /// </summary>
        private int m_skillIndex;
        private List<BuildingPassiveSkill> m_nextSkills;

        public LevelUpViewModel(BuildingModel build, UserModel user)
        {
            m_beforeBuilding = build;
            // The next level's definition; every cost, time and stat comparison below reads from
            // it.
            m_afterBuildingDef = m_beforeBuilding.buildingParam.GetNext();
            // Keeps only the passive skills whose level equals the next level, that is, the skills
            // this upgrade unlocks.
            m_nextSkills = build.def.passiveSkills.Where(x => { return x.level == m_afterBuildingDef.level; }).ToList();
            m_user = user;
            parameters = new List<LevelUpParameterViewModel>();
            
            // One requirement tab per item the next level needs; reqItem is true only when this
            // list is non-empty.
            needItemLists = m_afterBuildingDef.GetLevelUpItems().Select(x => { return new RankUpTabViewModel(x, m_beforeBuilding, m_user, true); }).ToList();

            var before = m_beforeBuilding;
            // A temporary model for the next level, so the same getters can be read on before and
            // after.
            var after = m_afterBuildingDef.GetTemporary();
            attackers = new List<AttackerLevelUpParameterViewModel>();

            int attackerParamCount = 0;
            // Attacker rows are built only for buildings that can produce attackers.
            if (build.CanProductAttacker())
            {
                foreach (var beforeItem in before.buildingParam.GetProductItems())
                {
                    if (!beforeItem.item.isAttacker) { continue; }
                    // Items are paired by id; an attacker the next level does not produce is
                    // skipped.
                    var afterItem = after.buildingParam.GetProductItems().FirstOrDefault(x => { return x.item.id == beforeItem.item.id; });
                    if (afterItem == null) { continue; }

                    var beforeAttackItem = AttackerLevelDef.Get(((SpecialistItemDef)beforeItem.item).attacker, beforeItem.level);
                    var afterAttackItem = AttackerLevelDef.Get(((SpecialistItemDef)afterItem.item).attacker, afterItem.level);

                    // Losses are clamped to 0, so only gains are shown: HP 120 to 150 gives 30,
                    // and 150 to 120 gives 0.
                    var hp = Mathf.Max(afterAttackItem.hp - beforeAttackItem.hp, 0);
                    var dps = Mathf.Max(afterAttackItem.GetDPS() - beforeAttackItem.GetDPS(), 0);
                    // An attacker with no HP or DPS gain gets no row at all.
                    if (hp + dps > 0)
                    {
                        // isVisible has two fixed slots, filled in order: if only DPS rises, it
                        // takes slot 0 and slot 1 stays false.
                        var attack = new AttackerLevelUpParameterViewModel
                        {
                            icon = new List<SpriteRepresentation>(),
                            isVisible = new List<bool> {false, false},
                            name = new List<string>(),
                            value = new List<string>(),
                            attackerIcon = afterItem.item.icon
                        };

                        if (hp != 0)
                        {
                            attack.name.Add("HP");
                            attack.icon.Add(SpriteRepresentation.UI("CB_UI_Icon_HP01_A_001"));
                            // name.Count - 1 is the slot just filled by the Add above.
                            attack.isVisible[attack.name.Count - 1] = true;
                            attack.value.Add(string.Format("+{0}", hp));
                            attackerParamCount++;
                        }

                        if (dps != 0)
                        {
                            attack.name.Add("DPS");
                            attack.icon.Add(SpriteRepresentation.UI("CB_UI_Icon_Attack01_A_001"));
                            attack.isVisible[attack.name.Count - 1] = true;
                            attack.value.Add(string.Format("+{0}/s", dps));
                            attackerParamCount++;
                        }
                        attackers.Add(attack);
                    }

                }
            }
            
            // Adds one empty row for each attacker stat line added above; these rows have no name,
            // so isVisible is false, and they come before every stat row.
            for (var i = 0; i< attackerParamCount;i++)
            {
                var vm = new LevelUpParameterViewModel();
                parameters.Add(vm);
            }

            // Both rates go through Round.ToInt before subtracting, so a change that disappears in
            // that conversion adds no row.
            var beforeCoinPerMin = Round.ToInt(before.buildingParam.GetIncreaseCoinPerMin());
            var afterCoinPerMin = Round.ToInt(after.buildingParam.GetIncreaseCoinPerMin());
            var diffCoinPerMin = afterCoinPerMin - beforeCoinPerMin;
            if (Math.Abs(diffCoinPerMin) > Double.Epsilon)
            {
                // The format gives "+" for positive, "-" for negative and "±0" for zero, so a gain
                // of 5 shows as "+5/min" and a loss of 3 as "-3/min".
                parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_COIN_SPEED), icon = SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001"), value = string.Format("{0:+#;-#;±0}/min", diffCoinPerMin), isPositive = diffCoinPerMin > 0 });
            }

            var increaseCoin = after.buildingParam.GetIncreaseCoin() - before.buildingParam.GetIncreaseCoin();
            if (!increaseCoin.Equals(0d))
            {
                parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_CAPACITY), icon = SpriteRepresentation.UI("CB_UI_Storage_Case_A_001"), icon2 = SpriteRepresentation.UI("CB_UI_Icon_Coin02_A_001"), value = string.Format("{0:+#;-#;±0}", increaseCoin), isPositive = increaseCoin > 0 });
            }

            var afterProduct = after.GetGenerateItem();
            var beforeProduct = before.GetGenerateItem();

            // Production rows need a generated item on both sides; if either side has none, both
            // rows are skipped.
            if (afterProduct != null && beforeProduct != null)
            {
                // Items per minute is count divided by minutes: 10 items per 5 minutes is 2, and
                // 12 per 4 minutes is 3, so the difference is 1.
                var diffItemPerMin = afterProduct.count / afterProduct.time.TotalMinutes - beforeProduct.count / beforeProduct.time.TotalMinutes;
                if (Math.Abs(diffItemPerMin) > Double.Epsilon)
                {
                    // The change as a percentage of the old rate: 1 / 2 * 100 = 50, shown as
                    // "+50%".
                    var diffProduct = (diffItemPerMin / ( beforeProduct.count / beforeProduct.time.TotalMinutes)) * 100d;
                    parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_PRODUCT_SPEED), icon = afterProduct.item.icon, value = string.Format("{0:+#;-#;±0}%", Math.Round(diffProduct)), isPositive = diffProduct > 0 });
                }

                // Uses the same capacity message as the coin row, with the product's icon as the
                // second icon.
                var increaseProduct = afterProduct.count - beforeProduct.count;
                if (increaseProduct != 0)
                {
                    parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_CAPACITY), icon = SpriteRepresentation.UI("CB_UI_Storage_Case_A_001"), icon2 = afterProduct.item.icon, value = string.Format("{0:+#;-#;±0}", increaseProduct), isPositive = increaseProduct > 0 });
                }
            }

            var increasePeople = after.buildingParam.GetPeople() - before.buildingParam.GetPeople();
            if (increasePeople != 0)
            {
                // The people row is shown only when the next level has a positive effect range on
                // either axis.
                if (after.buildingParam.GetEffectRange().x > 0 || after.buildingParam.GetEffectRange().y > 0)
                {
                    parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_AREA_PEOPLE), icon = SpriteRepresentation.UI("CB_UI_Icon_Convocation_A_001"), value = string.Format("{0:+#;-#;±0}", increasePeople), isPositive = increasePeople > 0 });
                }
            }

            var increasePeopleCapacity = after.GetPeopleCapacity() - before.GetPeopleCapacity();
            if (increasePeopleCapacity != 0)
            {
                parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_PEOPLE_CAPACITY), icon = SpriteRepresentation.UI("CB_UI_Storage_Case_A_001"), icon2 = SpriteRepresentation.UI("CB_UI_Icon_Population02_A_001"), value = string.Format("{0:+#;-#;±0}", increasePeopleCapacity), isPositive = increasePeopleCapacity > 0 });
            }

            // Power and water compare each level's GetDiffElectricity and GetDiffWater values in
            // the same way as the other rows.
            var increasePower = after.buildingParam.GetDiffElectricity() - before.buildingParam.GetDiffElectricity();
            if (increasePower != 0)
            {
                parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_POWER), icon = SpriteRepresentation.UI("CB_UI_Icon_Electric02_A_001"), value = string.Format("{0:+#;-#;±0}", increasePower), isPositive = increasePower > 0 });
            }
            var increaseWater = after.buildingParam.GetDiffWater() - before.buildingParam.GetDiffWater();
            if (increaseWater != 0)
            {
                parameters.Add(new LevelUpParameterViewModel { name = GameString.GetString(Message.Common_msg.BUILDING_LEVELUP_WATER), icon = SpriteRepresentation.UI("CB_UI_Icon_Water02_A_001"), value = string.Format("{0:+#;-#;±0}", increaseWater), isPositive = increaseWater > 0 });
            }
        }

        /// <summary>
        /// Moves to the next unlocked skill and wraps around: with 3 skills, the index goes 0, 1,
        /// 2, 0. The early return keeps the modulo from running on an empty list.
        /// </summary>
        public void UpdateSkillDesc()
        {
            if (!hasNewSkill) { return; }
            
            m_skillIndex = (m_skillIndex + 1) % m_nextSkills.Count;

            SetDirty();
        }

        public int beforeLevel
        {
            get { return m_beforeBuilding.level; }
        }

        public int afterLevel
        {
            get { return m_afterBuildingDef.level; }
        }

        public bool isAfterLevelMax
        {
            // True when the upgrade reaches the building's maximum level.
            get { return m_afterBuildingDef.level == m_beforeBuilding.GetMaxLevel(); }
        }

        public int currentCoin
        {
            get { return m_user.coin; }
        }

        public int needCoin
        {
            // The price is cast to int, so any fraction is dropped.
            get { return (int)m_afterBuildingDef.levelUpPrice.coin; }
        }

        public string needTime
        {
            get { return LanguageHelper.FormatTimeSpan((TimeSpan)m_afterBuildingDef.GetNeedTime(), 3); }
        }

        public bool reqPoint
        {
            get { return (int)m_afterBuildingDef.levelUpPrice.point > 0; }
        }
        public int needPoint
        {
            get { return (int)m_afterBuildingDef.levelUpPrice.point; }
        }

        public bool reqItem
        {
            get { return needItemLists.Count != 0; }
        }

        /// <summary>
        /// Order of rows: attacker placeholders, coin rate, coin capacity, product rate, product
        /// capacity, area people, people capacity, power, water.
        /// </summary>
        protected List<LevelUpParameterViewModel> parameters { get; private set; }
        protected List<AttackerLevelUpParameterViewModel> attackers { get; private set; }
        
        public bool hasNewSkill
        {
            get { return m_nextSkills != null && m_nextSkills.Count > 0; }
        }

        public string newSkillDescription
        {
            // Returns an empty string when no skill unlocks.
            get { return hasNewSkill ? m_nextSkills[m_skillIndex].GetSkillDescription() : string.Empty; }
        }

        public string buildingName
        {
            get { return m_beforeBuilding.def.name; }
        }

        public SpriteRepresentation buildingSprite
        {
            get { return m_beforeBuilding.def.icon; }
        }

        public List<RankUpTabViewModel> needItemLists { get; private set; }

        public bool isPayableCost
        {
            // Only one currency decides the result: if a coin cost is set, only coin is checked
            // and the point cost is ignored. Points are checked only when the coin cost is 0 or
            // less, and with neither cost the result is true. Required items are not checked here.
            get
            {
                if (needCoin > 0)
                {
                    return m_user.coin >= needCoin;
                }

                if (needPoint > 0)
                {
                    return m_user.battlePoint >= needPoint;
                }

                return true;
            }
        }
    }

    public class LevelUpParameterViewModel : ViewModel
    {
        public SpriteRepresentation icon { get; set; }
        public SpriteRepresentation icon2 { get; set; }
        public string name { get; set; }
        public string value { get; set; }
        public bool isPositive { get; set; }
        /// <summary>
        /// Rows with no name, such as the attacker placeholders, are hidden.
        /// </summary>
        public bool isVisible { get { return name != null; } }
    }

    /// <summary>
    /// icon, name and value are parallel lists with the same index per stat; isVisible always has
    /// two entries.
    /// </summary>
    public class AttackerLevelUpParameterViewModel : ViewModel
    {
        public SpriteRepresentation attackerIcon { get; set; }
        public List<SpriteRepresentation> icon { get; set; }
        public List<bool> isVisible { get; set; }
        public List<string> name { get; set; }
        public List<string> value { get; set; }
    }
}
