/*
 * Turns one building's parameter source into values for display. Set stores the source together
 * with the BuildingDef it carries, and every property reads them again on each access. A private
 * classifier picks a single category through ordered checks. That category drives both the numeric
 * itemType and the localized format that description chooses. The other properties expose raw
 * numbers, icons and formatted strings for coins, people, power, water and level, and OnInfo opens
 * the info panel for the same source.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

using Message;
using President.Models;
using President.Views;

using President.Models.Defs;

namespace President.ViewModels
{
	public class BuildingDescriptionViewModel : ViewModel
	{
		/// <summary>
		/// Null whenever the source passed to Set is null; most guarded properties test this field
		/// rather than m_parameter.
		/// </summary>
		protected BuildingDef m_def;
		protected IHasBuildingParameter m_parameter;
		
		public BuildingDescriptionViewModel(ViewModel vm, IHasBuildingParameter data) : base(vm)
		{
			// Routed through Set so the constructor and later reassignment fill both fields the
			// same way.
			Set(data);
		}
		
		// アイテムを再設定する
		public void Set(IHasBuildingParameter data)
		{
			// Derived from the same source so the definition and the parameters always describe
			// one building; a null source clears both.
			m_def = data != null ? data.buildingParam.building : null;
			
			m_parameter = data;
		}
		
		// 建物の振り分け
		private enum Type
		{
	        NONE,
	        HOUSE,
	        BUSINESS,
	        PRODUCE,
			GENERATE,
	        PARK,
	        ELECTRICITY,
	        WATER,
	        OTHER,
		}
		
		// タイプ判定
		private Type GetType()
		{
			// With no definition the building is NONE, which makes description, needPowerDesc and
			// needWaterDesc return empty strings.
			if (m_def == null)
			{
				return Type.NONE;
			}

			// The checks run in priority order and the first match wins. A building that has
			// product items and also supplies people is therefore PRODUCE, not HOUSE.
			if (m_parameter.HasProductItem())
			{
				return Type.PRODUCE;
			}
			
			if (m_parameter.HasGenerateItem())
			{
				return Type.GENERATE;
			}
			
	        if (m_parameter.IsPeopleSupplier())
	        {
				return Type.HOUSE;
	        }

	        if (m_parameter.IsCoinSupplier())
	        {
				return Type.BUSINESS;
	        }

	        if (m_parameter.IsElectricitySupplier())
	        {
				return Type.ELECTRICITY;
	        }

	        if(m_parameter.IsWaterSupplier())
	        {
				return Type.WATER;
	        }
			
			// Reached only when no supplier check matched; any nonzero people effect, positive or
			// negative, counts as a park.
			if (m_parameter.GetPeople() != 0)
			{
				return Type.PARK;
			}

			return Type.OTHER;
		}

		/// <summary>
		/// Exposes the enum's ordinal, from NONE = 0 to OTHER = 8, so a water building yields 7.
		/// </summary>
		public int itemType { get { return (int) GetType(); } }
		public string name { get { return m_def != null ? m_def.name : string.Empty; } }

		// 説明
		public string description
		{
			get
			{
				// PRODUCE and NONE have no case here, so they fall through to the empty string
				// below.
				switch (GetType())
				{
		        case Type.HOUSE:
		            return string.Format(GameString.GetString(Common_msg.STORE_INFO_HOUSE_FORMAT), m_parameter.GetPeopleCapacity().ToString("N0"));

		        case Type.BUSINESS:
					// The first argument is coins per minute, for example 600 coins every 30
					// minutes gives 20; the second is the full coin amount.
					return string.Format(GameString.GetString(Common_msg.STORE_INFO_BUSINESS_FORMAT), Round.ToInt(m_parameter.GetIncreaseCoin() / m_parameter.GetIncreaseTime().TotalMinutes), m_parameter.GetIncreaseCoin().ToString("N0"));
							
				case Type.GENERATE:
	            {
					BuildingGenerateItemDef gene = m_parameter.GetGenerateItem();
		            return string.Format(GameString.GetString(Common_msg.STORE_INFO_PRODUCT_FORMAT), TimeFormatter.FormatTimeSpanForBuildingCategoryInfo(gene.time), gene.count.ToString("N0"));
				}
	        case Type.PARK:
					// Parks reuse the signed people text rather than a format of their own.
					return people;
		            
	        case Type.ELECTRICITY:
	            return string.Format(GameString.GetString(Common_msg.STORE_INFO_ELECTRIC_FORMAT), m_parameter.GetElectricity().ToString("N0"));
	            
	        case Type.WATER:
	            return string.Format(GameString.GetString(Common_msg.STORE_INFO_WATER_FORMAT), m_parameter.GetWater().ToString("N0"));
		            
	        case Type.OTHER:
	            return m_def.description;
					}
				return string.Empty;
			}
		}
		
		public string coinPerMin
		{
			get
			{
				// コイン/分を求める
				double min = m_parameter.GetIncreaseTime().TotalMinutes;
				double coin = m_parameter.GetIncreaseCoin();
				// Math.Round defaults to round-half-to-even, so 75 coins over 30 minutes (2.5)
				// shows 2 where Round.ToInt in description may differ.
				int coinMin = (int)System.Math.Round((coin / min));
				return coinMin.ToString();
			}
		}
		
		public int maxCoin { get { return Round.ToInt(m_parameter.GetIncreaseCoin()); } }
		
		
		public SpriteRepresentation generateItemIcon
		{
			get
			{
				if (m_def == null)
				{
					return null;
				}
				BuildingGenerateItemDef gen = m_parameter.GetGenerateItem();
				if (gen == null)
				{
					return null;
				}
				return gen.item.icon;
			}
		}
		
		public System.Collections.Generic.IEnumerable<SpriteRepresentation> produceItemIcons
		{
			get
			{
		        // Because this is an iterator, the null check runs only when the sequence is
		        // enumerated, not when the property is read.
		        if (m_def == null)
		        {
		            yield break;
		        }

				foreach(var prod in m_parameter.GetProductItems()){
					yield return prod.item.icon;
				}
			}
		}
		
		public string people
		{
			get
			{
				string base_msg = GameString.GetString(Common_msg.BUILDING_IFNO_PEOPLE);
				// Three-section format: 1200 gives "+1,200", -5 gives "-5" and 0 gives "±0".
				string people = m_parameter.GetPeople().ToString("+#,0;-#,0;±0");
				return string.Format(base_msg, people);
			}
		}
		
		/// <summary>
		/// Zero counts as positive here.
		/// </summary>
		public bool isPositivePeople { get { return m_parameter.GetPeople() >= 0; } }
		public int peopleCapacity { get { return m_parameter.GetPeopleCapacity(); } }

		#region BuildingModel

		public string coin { get { return Round.ToInt(m_parameter.GetIncreaseCoinPerMin()).ToString(); } }
		public int coinCapacity { get { return Round.ToInt(m_parameter.GetIncreaseCoin()); } }
		
		public int generateNum
		{ 
			get
			{ 
				// Only the first generate item is considered; with none the count is 0.
				BuildingGenerateItemDef gene = m_parameter.GetGenerateItems().FirstOrDefault();
				if(gene == null)
				{
					return 0;
				}
				else
				{
					return gene.count;
				}
			}
		}
		
		public int electricity { get { return m_parameter.GetElectricity(); } }
		public int needElectricity { get { return m_parameter.GetNeedElectricity(); } }

		public int water { get { return m_parameter.GetWater(); } }
		public int needWater { get { return m_parameter.GetNeedWater(); } }
		
		public string needPowerDesc
		{
			get 
			{
				if (m_def == null)
				{
					return string.Empty;
				}
				return string.Format(GameString.GetString(Common_msg.BUILDING_INFO_REQ_ELECTRIC_FORMAT), m_parameter.GetNeedElectricity());
			}
		}

		public string needWaterDesc
		{
			get 
			{
				if (m_def == null)
				{
					return string.Empty;
				}
				return string.Format(GameString.GetString(Common_msg.BUILDING_INFO_REQ_WATER_FORMAT), m_parameter.GetNeedWater());
			}
		}

		public string level { get { return string.Format("{0}/{1}", m_parameter.GetLevel(), m_parameter.GetMaxLevel()); } }
		/// <summary>
		/// True only when the level equals the maximum exactly.
		/// </summary>
		public bool isLevelMax { get { return m_parameter.GetLevel() == m_parameter.GetMaxLevel(); } }

		#endregion

		#region Callbacks

		public void OnInfo()
		{
			// The panel receives a new view model over the same parameter source, not this
			// instance.
			InfoWindowViewModel window = new InfoWindowViewModel(m_parameter);
			SingletonBehaviour<PanelManager>.Instance.Show<BasicPanel>("InfoWindowPanel", window);
		}

		#endregion
	}
}
