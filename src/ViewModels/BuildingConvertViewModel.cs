using System;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Defs.Internals;

namespace President.ViewModels
{
	/// <summary>
	/// 倉庫のビルの分解 ViewModel。分解する数を選び、得られる物を見せる
	/// </summary>
	public class BuildingConvertViewModel : BasicViewModel
	{
		readonly StorageBuildingModel m_building;
		readonly UserModel m_user;
		int m_count = 1;

		/// <summary>
		/// The building, how many, and what they give.
		/// </summary>
		public event Action<StorageBuildingModel, int, List<Reward>> OnConvert = (_, __, ___) => { };

		public BuildingConvertViewModel(StorageBuildingModel building, UserModel user)
		{
			m_building = building;
			m_user = user;
		}

		public string name { get { return m_building.def.building.name; } }
		public SpriteRepresentation image { get { return m_building.def.building.icon; } }
		public int maxCount { get { return (int)m_building.count; } }
		public int count { get { return m_count; } }

		List<Reward> convertItems
		{
			get { return ((IBuildingParameter)m_building.def).convertItems ?? new List<Reward>(); }
		}

		/// <summary>
		/// What one building gives.
		/// </summary>
		public IEnumerable<MissionRewardViewModel> rewards
		{
			get { return convertItems.Select(r => new MissionRewardViewModel(r)); }
		}

		void OnPlus()
		{
			if (m_count < maxCount) m_count++;
			SetDirty();
		}

		void OnMinus()
		{
			if (m_count > 1) m_count--;
			SetDirty();
		}

		void OnOk()
		{
			// Each building gives its whole list, so the list is repeated once per building.
			var rewards = Enumerable.Repeat(convertItems, m_count).SelectMany(x => x).ToList();
			OnConvert(m_building, m_count, rewards);
		}
	}
}
