/*
 * Holds a user's population figures: people and capacity from the user's population buildings,
 * bias terms, and people in the user's other areas. Calculate rebuilds these counts from buildings
 * and session areas, while Set overwrites them directly. The two rate properties read the stored
 * counts.
 */
using System.Linq;
using UnityEngine;

namespace President.Models
{
	public class Population
	{
		/// <summary>
		/// 人口
		/// </summary>
		XorInt m_currentPeople = new XorInt();
		public int currentPeople
		{
			get { return m_currentPeople; }
			private set { m_currentPeople = value; }
		}

		/// <summary>
		/// 地域
		/// </summary>
		XorInt m_currentAreaPeople = new XorInt();
		public int currentAreaPeople
		{
			get { return m_currentAreaPeople; }
			private set { m_currentAreaPeople = value; }
		}

		/// <summary>
		/// 人口収容数
		/// </summary>
		XorInt m_peopleCapacity = new XorInt();
		public int peopleCapacity
		{
			get { return m_peopleCapacity; }
			private set { m_peopleCapacity = value; }
		}

		/// <summary>
		/// 人口充足率
		/// </summary>
		public float peopleRate
		{
			// The ratio is not clamped, so it can exceed 1: 150 people in a capacity of 100 gives
			// 1.5. A zero capacity returns 0 instead of dividing by zero.
			get { return peopleCapacity != 0 ? (float)currentPeople / peopleCapacity : 0; }
		}

		/// <summary>
		/// チュートリアルバイアス
		/// </summary>
		public float tutorialBias
		{
			get;
			set;
		}
		
		/// <summary>
		/// 支持率バイアス
		/// </summary>
		public int supportBias
		{
			get;
			set;
		}
		/// <summary>
		/// 人口バイアス
		/// </summary>
		XorInt m_peopleBias = new XorInt();
		public int peopleBias
		{
			get { return m_peopleBias; }
			set { m_peopleBias = value; }
		}

		/// <summary>
		/// バランス
		/// </summary>
		public BalanceValue balance
		{
			get;
			set;
		}

		/// <summary>
		/// The same ratio clamped to 0..1, so 150/100 shows as 1.
		/// </summary>
		public float supportRateForDisplay
		{
			get
			{
				if ( peopleCapacity == 0 )
				{
					return 0f;
				}

				return Mathf.Clamp( (float)currentPeople / peopleCapacity, 0f, 1f );
			}
		}

		static Logger logger = new Logger( "population" );

		public void Initialize(UserModel user, AreaModel area)
		{
			
		}

		public void Apply()
		{
			
		}

		public void Calculate(UserModel user, Buildings buildings)
		{
			CalculateImpl(user, buildings);
		}

		/// <summary>
		/// Starts from peopleBias and adds each population building's people and capacity. Adding
		/// the area's addPeople gives currentAreaPeople. Adding people from the user's other
		/// session areas then gives currentPeople. Capacity counts buildings only, and balance is
		/// reset to zeros on each call.
		/// </summary>
		void CalculateImpl(UserModel user, Buildings buildings)
		{
			int p = peopleBias;
			int c = 0;
			
			foreach(BuildingModel b in buildings.populationBuildings[user])
			{
				p += b.GetCurrentPeople();
				c += b.GetPeopleCapacity();
			}

			p += user.area.addPeople;
			currentAreaPeople = p;
			
			// The area matching user.areaId is left out because the code above already counted it
			// through buildings and addPeople.
			p += Session.current.areas.Where( area => area.userId == user.id && area.def.id != user.areaId ).Sum( area => area.people );
			
			currentPeople = p;
			peopleCapacity = c;

			balance = new BalanceValue( 0f, 0f, 0f );
		}

		public void Set(int currentPeople, int currentAreaPeople, int peopleCapacity)
		{
			this.currentPeople = currentPeople;
			this.currentAreaPeople = currentAreaPeople;
			this.peopleCapacity = peopleCapacity;
		}
	}

	public class PopulationLevelMobModel
	{
		#region Json

		[SerializableField("mobId")]
		Def<Models.Defs.MobDef>.Ref m_mob;
		
		[SerializableField("count")]
		XorInt m_count;

		#endregion

		public Models.Defs.MobDef mob { get { return m_mob.Value; } }
		public int count { get { return m_count; } }
	}
}
