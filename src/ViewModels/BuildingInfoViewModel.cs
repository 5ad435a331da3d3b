/*
 * Supplies the info panel for one live grid building and the viewing user. Every property reads
 * the building's BuildingModel at the moment it is accessed, so values follow the current game
 * state without being cached. Properties are grouped by building kind: coins, generated items,
 * water, electricity, housing, the specialist active skill, release items, obstacle HP, promotion
 * and detail sub-view models. Most kinds pair a current and a maximum integer with a formatted
 * string. Remaining times subtract elapsed time since the model's collectedAt from a period, and
 * the button handlers forward to GameUI or the building's casino skill.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using Grid = President.Grid;
using Models = President.Models;
using Skills = President.Models.Skills;
using Defs = President.Models.Defs;

using ViewModels = President.ViewModels;

using President.Models;
using President.Models.Defs;
using President.Models.Skills;
using Message;

using UnityEngine;

namespace President.ViewModels
{
	public class BuildingInfoViewModel : ViewModel {
		
		/// <summary>
		/// Holds the building itself rather than a copy of its model, so each read sees whatever
		/// model the building carries at that moment.
		/// </summary>
		public BuildingInfoViewModel(Grid.Building b, Models.UserModel u) {
			m_user = u;
			m_build = b;
		}
		
		public event Command OnAsset;
		public event Command OnProduce;
		public event Command OnRelease;
		public event Command OnReleaseUseItem;
		public event Command OnFriendRelease;
		public event Command OnDamageUseItem;
		
		private Models.UserModel m_user;
		private Grid.Building m_build;
		public Models.BuildingModel model { get { return m_build.buildingModel; } }

		// 建物名
		public string buildingName {
			get {
				return m_build.buildingModel.name;
			}
		}

		// 情報
		public void OnInfo()
		{
			GameUI.Instance.ShowInfoWindow(m_user, m_build);
		}
				
        public Models.BuildingModel building { get { return m_build.buildingModel; } }

		// 現在のレベル
		public string level { get { return string.Format("{0}/{1}",m_build.buildingModel.GetLevel(), m_build.buildingModel.GetMaxLevel()); } }
		public bool isLevelMax { get { return m_build.buildingModel.GetLevel() == m_build.buildingModel.GetMaxLevel(); } }

		// 人
		public string peopleDesc
		{
			get
			{
				// Compares the defined people value from the parameters with the supply the model
				// currently reports.
				int definedPeople = m_build.buildingModel.buildingParam.GetPeople();
				int people = m_build.buildingModel.GetPeopleSupply();
				
				string statedBase = GameString.GetString(Common_msg.BUILDING_IFNO_PEOPLE);
				// Unlike the description view model, zero is shown as a plain "0" with no sign.
				string stated = string.Format(statedBase, definedPeople.ToString("+#,0;-#,0;0")); 
				// The state suffix appears only when the building is available and the two values
				// differ. Defined 10 with supply 7 is a shortage formatted with -3, and defined 10
				// with supply 12 is a surplus formatted with 2.
				if (definedPeople != people && m_build.buildingModel.available)
				{
					string stateText = GameString.GetString(definedPeople >= people ? Common_msg.BUILDING_STATE_PEOPLE_SHORTAGE : Common_msg.BUILDING_STATE_PEOPLE_SURPLUS);
					stateText = string.Format(stateText, (people - definedPeople));
					stated += stateText;
				}
				
				return stated;
			}

		}
		public string coinPerMin
		{
			get
			{
				// コイン/分を求める
				double min = m_build.buildingModel.GetIncreaseTime().TotalMinutes;
				double coin = m_build.buildingModel.GetIncreaseCoin();
				// Math.Round uses round-half-to-even, so a ratio of 2.5 becomes 2.
				int coinMin = (int)System.Math.Round((coin / min));
				return coinMin.ToString();
			}
		}
		
		public int maxCoin { get { return Round.ToInt(m_build.buildingModel.GetIncreaseCoin()); } }
		/// <summary>
		/// Depends on the viewing user as well as the building.
		/// </summary>
		public int curCoin { get { return m_build.buildingModel.GetCollectableCoins(m_user); } }
		
		public string coinRemainingTime
		{
			get
			{
				// Period minus time since the last collection: a 10-minute period collected 4
				// minutes ago leaves 6 minutes. Once more than the period has passed, the result
				// goes below zero.
				System.TimeSpan remaining = m_build.buildingModel.GetIncreaseTime() - (TimeProvider.time - m_build.buildingModel.collectedAt);
				return string.Format(GameString.GetString(Common_msg.BUILDING_INFO_PRODUCT_FORMAT), LanguageHelper.FormatTimeSpan(remaining,3));
			}
		}
		
		#region for generate
		
		public string generateRemainingTime
		{
			get
			{
				Defs.BuildingGenerateItemDef gene = m_build.buildingModel.GetGenerateItems().FirstOrDefault();
				if (gene == null)
				{
					return string.Empty;
				}
				
				// 残り時間を求める
				System.TimeSpan remaining = gene.time.timeSpan - (TimeProvider.time - m_build.buildingModel.collectedAt);
				return string.Format(GameString.GetString(Common_msg.BUILDING_INFO_PRODUCT_FORMAT), LanguageHelper.FormatTimeSpan(remaining,3));
			}
		}
		
		public SpriteRepresentation generateIcon
		{
			get
			{
				Defs.BuildingGenerateItemDef gene = m_build.buildingModel.GetGenerateItems().FirstOrDefault();
				if (gene == null)
				{
					return null;
				}
				return gene.item.icon;
			}
		}
		
		public string generateNum
		{ 
			get
			{
				Defs.BuildingGenerateItemDef gene = m_build.buildingModel.GetGenerateItems().FirstOrDefault();
				if (gene == null)
				{
					return string.Empty;
				}
				else
				{
					// The count comes from the model's current state, not from the definition's
					// count; the definition only decides whether any generate item exists.
					return m_build.buildingModel.GetGenerateItemCount().ToString();
				}
			}
		}
		
		public int maxGene
		{ 
			get
			{
				Defs.BuildingGenerateItemDef gene = m_build.buildingModel.GetGenerateItems().FirstOrDefault();
				if (gene == null)
				{
					return 0;
				}
				else
				{
					// maxGene and curGene are both whole seconds, so they can be compared
					// directly.
					return (int)gene.time.TotalSeconds;
				}
			}
		} 
		
		public int curGene { get { return (int)m_build.buildingModel.timeElapsedForProduce.TotalSeconds; } }
		
		#endregion
		
		#region for water
		
		public string WaterRemainDesc 
		{ 
			get
			{
				int water = m_build.buildingModel.water;
				float waterRate = m_build.buildingModel.waterRate;
				
				string baseText = GameString.GetString(Common_msg.BUILDING_INFO_REMAIN_FORMAT);
				// Remaining water is the capacity scaled by the rate and rounded: 200 at rate 0.35
				// shows 70.
				return string.Format(baseText, Mathf.RoundToInt(water * waterRate).ToString("N0"));
			}
		}
		
		public bool isWaterBad
		{
			get
			{
				// The presenter's alert, narrowed to a lack of water.
				Grid.PowerSupplyPresenter presenter = m_build.GetComponent<Grid.PowerSupplyPresenter>();
				if (presenter == null)
				{
					return false;
				}
				// Each of the three conditions must hold: the presenter is alerting, this building
				// needs water, and water is not supplied.
				return presenter.IsAlert() && m_build.buildingModel.RequireWater() && !m_build.buildingModel.waterSupplied;
			}
		}
		
		public int maxWater { get { return m_build.buildingModel.water; } }
		public int curWater 
		{
			get
			{
				int water = m_build.buildingModel.water;
				float waterRate = m_build.buildingModel.waterRate;
				return Mathf.RoundToInt(water * waterRate);
			}
		}
		
		#endregion
		
		
		#region for electricity
		
		public string electricityRemainDesc
		{
			get
			{
				int elect = m_build.buildingModel.electricity;
				float electRate = m_build.buildingModel.electricityRate;
				
				// Same scaling as water: capacity times rate, rounded to the nearest integer.
				elect = Mathf.RoundToInt(elect * electRate);
				
				string baseText = GameString.GetString(Common_msg.BUILDING_INFO_REMAIN_FORMAT);
				return string.Format(baseText, elect.ToString("N0"));
			}
		}
		
		public bool isElectricityBad
		{
			get
			{
				Grid.PowerSupplyPresenter presenter = m_build.GetComponent<Grid.PowerSupplyPresenter>();
				if (presenter == null)
				{
					return false;
				}
				// Electricity counterpart of isWaterBad, with the same three-way condition.
				return presenter.IsAlert() && m_build.buildingModel.RequireElectricity() && !m_build.buildingModel.powerSupplied;
			}
		}
		
		public int maxElectricity { get { return m_build.buildingModel.electricity; } }
		public int curElectricity 
		{
			get
			{
				int elect = m_build.buildingModel.electricity;
				float electRate = m_build.buildingModel.electricityRate;
				
				return Mathf.RoundToInt(elect * electRate);
			}
		}

		#endregion

        #region for house

        public string houseDesc
        {
            get
			{
                // Current people are floored before display, so 7.9 residents show as 7.
                int people = Mathi.Floor(m_build.buildingModel.GetCurrentPeople());
                int peopleCapacity = m_build.buildingModel.GetPeopleCapacity();
                return string.Format(GameString.GetString(Common_msg.BUILDING_INFO_PEOPLE_FORMAT), Mathf.RoundToInt(people).ToString("N0"), peopleCapacity.ToString("N0"));
            }
        }
		
		
		public int maxPeople { get { return m_build.buildingModel.GetPeopleCapacity(); } }
		public int curPeople {get { return Mathi.Floor(m_build.buildingModel.GetCurrentPeople()); }}
        #endregion
		
		#region for ship
		
		public void OnShip()
		{ 
			GameUI.Instance.ShowShipping(m_build.buildingModel); 
		}
		#endregion

        #region for market

        public void OnMarket() {
            GameUI.Instance.ShowMarket(m_build.buildingModel);
        }

        #endregion

		#region for casino
		
		public void OnCasino() {
			var building = m_build.buildingModel;
			
			var casino = building.availablePassiveSkills.GetCasinoSkill();
			casino.Invoke(building);
		}
		
		#endregion
		
		#region parameters
		
		public IEnumerable<bool> skillUnlocked
		{
			get
			{
				return m_build.buildingModel.def.passiveSkills.Select(skill => skill.IsUnlocked(m_user, m_build.buildingModel));
			}
		}
		
		public IEnumerable<bool> skillAvailable
		{
			get
			{
				return m_build.buildingModel.def.passiveSkills.Select(skill => skill.IsAvailable(m_user, m_build.buildingModel));
			}
		}
		
		public IEnumerable<bool> skillHold
		{
			get
			{
				var num = m_build.buildingModel.def.passiveSkills.Count;
				// Always yields exactly five flags, true for each slot below the passive skill
				// count. Three skills give true, true, true, false, false, and more than five give
				// five trues.
				for (var i = 0; i < 5; ++i) {
					yield return i < num;
				}
			}
		}
		
		private Models.Defs.StaffDef staff
		{
			get
			{
				// Null for buildings without an active skill; specialistName and specialistIcon
				// test isSpecialist before dereferencing it.
				return isSpecialist ? m_build.buildingModel.def.activeSkill.descDef.staff : null;
			}
		}
		
		public bool isSpecialist
		{
			get
			{
				return m_build.buildingModel.HasActiveSkill();
			}
		}

		public bool isActiveSkillCoolTime
		{
			get
			{
				// True whenever the model reports that the active skill cannot be invoked yet.
				return m_build.buildingModel.CanInvokeActiveSkill() == false;
			}
		}

		public string specialistName
		{
			get
			{
				return isSpecialist ? staff.name : string.Empty;
			}
		}

		public string specialistDescription
		{
			get
			{
				return isSpecialist ? m_build.buildingModel.def.activeSkill.GetDescription() : string.Empty;
			}
		}

		public SpriteRepresentation specialistIcon
		{
			get
			{
				return isSpecialist ? staff.GetImage(m_user) : null;
			}
		}

		public int activeSkillCoolTimeCurrnet
		{
			get
			{
				// Current and total cooldown are both whole seconds and both fall back to 0
				// without a specialist.
				return isSpecialist ? (int)m_build.buildingModel.activeSkillSpanTime.TotalSeconds : 0;
			}
		}

		public int activeSkillCoolTimeTotal
		{
			get
			{
				return isSpecialist ? (int)m_build.buildingModel.def.activeSkill.coolTime.TotalSeconds : 0;
			}
		}

		public bool isActiveSkillCoolTimeFull
		{
			get
			{
				// Treats a cooldown rate at or above 100 as full.
				return isSpecialist && m_build.buildingModel.GetCoolTimeRate() >= 100.0f;
			}
		}

		public bool IsBoostableActiveSkill
		{
			get
			{
				// The viewer may boost if they own the building, or if the definition is shared
				// and the owner is the same user or on the same team.
				var currentUser = m_build.buildingModel.user.IsSameUser(Models.Session.current.user);
				currentUser |= m_build.buildingModel.def.shared && m_build.buildingModel.user.IsSameUserOrTeam(Models.Session.current.user);
				return isSpecialist &&
						isActiveSkillCoolTimeFull == false &&
						currentUser &&
						m_build.buildingModel.def.activeSkill.IsActive() &&
						m_build.buildingModel.def.type.usableSkillBoost;
			}
		}

		public TimeSpan activeSkillRemainingTime
		{
			get
			{
				// Adds one second so a remaining 0.4 s reads as 1.4 s, matching the rounding-up
				// used for promotion and building times.
				return isSpecialist ? TimeSpan.FromSeconds(m_build.buildingModel.activeSkillRemainings.TotalSeconds + 1.0) : TimeSpan.Zero;
			}
		}

		public bool isUnlockedSpecialist
		{
			get
			{
				return m_build.buildingModel.UnlockActiveSkill();
			}
		}

		public string specialistUnlockLevel
		{
			get
			{
				// Uses the first passive skill of the release-active-skill type; level 5 yields
				// "Lv.5", and with no such skill the text is empty.
				var skill = m_build.buildingModel.def.passiveSkills.OfType<Skills.ReleaseActiveSkillPassiveSkill>().FirstOrDefault();
				if (skill == null) {
					return string.Empty;
				}
				return "Lv." + skill.level;
			}
		}

		public void OnSkillBoost()
		{
			GameUI.Instance.SkillBoostBuilding();
		}
		
		#endregion
		
		
		#region for releaseable building
		
		public string releaseDesc
		{
			get
			{
				// Only the first delete-item entry for this definition is shown, and with none the
				// text is empty.
				Defs.BuildingDeleteItemDef item = Defs.BuildingDeleteItemDef.GetBuilding(m_build.buildingModel.def).FirstOrDefault();
				if (item == null)
				{
					return string.Empty;
				}
				
				string baseText = GameString.GetString(Common_msg.BUILDING_INFO_RELEASE);
				return string.Format(baseText, item.count);
			}
		}
		
		public SpriteRepresentation releaseIcon
		{
			get
			{
				Defs.BuildingDeleteItemDef item = Defs.BuildingDeleteItemDef.GetBuilding(m_build.buildingModel.def).FirstOrDefault();
				if (item == null)
				{
					return null;
				}
				
				return item.item.icon;
			}
		}
		
		public string curReleaseItemDesc
		{
			get
			{
				Defs.BuildingDeleteItemDef item = Defs.BuildingDeleteItemDef.GetBuilding(m_build.buildingModel.def).FirstOrDefault();
				if (item == null)
				{
					// Returns null rather than an empty string when no release item is defined.
					return null;
				}
				
				Models.ItemModel finditem = Models.Session.current.user.items.Get(item.item);
				string baseText = GameString.GetString(Common_msg.CONFIRM_BUILD_BOOST_GOLD_REAMINING);
				// A user who does not hold the item is shown a count of 0.
				return string.Format(baseText, (finditem == null ? 0 : finditem.count));
			}
		}
		
		#endregion
		
		
		#region for HP reduction building
		
		public int currentHp
		{
			get
			{
				return m_build.buildingModel.obstacleHp;
			}
		}
		
		public int maxHp
		{
			get
			{
				return m_build.buildingModel.obstacleMaxHp;
			}
		}
		
		public string hpText
		{
			get
			{
				// Produces the localized label, three spaces, then current over max, for example
				// 30/100.
				return GameString.GetString(Common_msg.REMAINING) + "   " + m_build.buildingModel.obstacleHp + "/" + m_build.buildingModel.obstacleMaxHp;
			}
		}

		#endregion

		#region for promote

		public TimeSpan promoteRemainingTime
		{
			get
			{
				if (m_build.buildingModel.toBePromotedOrRemoved == false)
				{
					return TimeSpan.Zero;
				}

				// RoundUp to prevent tracing format like [...][...][...][00][...]. so ...sec/0 is not reach forever.
				var remains = m_build.buildingModel.promotion.GetRemainingTime(m_build.buildingModel);
				return TimeSpan.FromSeconds(remains.TotalSeconds + 1.0);
			}
		}

		public string promoteDesc
		{
			get
			{
				return GameString.GetString(Common_msg.BUILDING_PROMOTE_REMAININGS);
			}
		}

		// 建設・再建設時間
		public TimeSpan buildingTime
		{
			get
			{
				// 残り時間を求める
				var remains = m_build.buildingModel.buildingTimeRemainings;
				// Same one-second round-up as the promotion time, applied to the construction or
				// rebuild time that remains.
				return TimeSpan.FromSeconds(remains.TotalSeconds + 1.0);
			}
		}

		#endregion
		
		#region for details building
		
		public ViewModel plant
		{
			get
			{
				// A new detail view model is built on every read.
				return new PlantInfoViewModel(m_build);
			}
		}
		
		public ViewModel mining
		{
			get
			{
				return new MiningBuildingInfoViewModel(m_user, m_build.buildingModel);
			}
		}
		public ViewModel fishing
		{
			get
			{
				return new FishingBuildingInfoViewModel(m_user, m_build.buildingModel);
			}
		}
		
		// plant
		public int plantDefCount
		{
			get
			{
				// Reads the final promoted form of this building's definition, so the items shown
				// are those of the last stage, not the current one.
				var b = Models.Defs.BuildingPromotionDef.GetLastPromoteBuilding(m_build.model.def);
				return b.lastParam.GetProductItems().Count();
			}
		}
		public IEnumerable<SpriteRepresentation> plantDefItemIcons
		{
			get
			{
				var b = Models.Defs.BuildingPromotionDef.GetLastPromoteBuilding(m_build.model.def);
				return b.lastParam.GetProductItems().Select(prod => prod.item.icon);
			}
		}
		
		// generate
		public SpriteRepresentation generateDefItemIcon
		{
			get
			{
				var b = Models.Defs.BuildingPromotionDef.GetLastPromoteBuilding(m_build.model.def);
				var gen = b.lastParam.GetGenerateItem();
				return gen == null ? null : gen.item.icon;
			}
		}
		
		#endregion
		
		
		#region casino
		
		public string casinoParticipateText
		{
			get
			{
				var building = m_build.buildingModel;
				var casino = building.availablePassiveSkills.GetCasinoSkill();
				// Empty when the building has no available casino skill.
				return casino == null ? string.Empty : casino.GetParticipateText();
			}
		}
		
		#endregion

        public string unlockLevelCondition
        {
            get
            {
                // Returns nothing when no promotion definition exists; otherwise the promotion's
                // required level fills the lock message.
                if (Defs.BuildingPromotionDef.Get(model) == null) return string.Empty;
                return string.Format(GameString.GetString(Common_msg.RANKUP_LEVEL_LOCK), Defs.BuildingPromotionDef.Get(model).level.value);
            }
        }
    }
	
}
