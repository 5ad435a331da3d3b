/*
 * Announces a resolved happening: the building it struck, whether it was supported, and its
 * rewards as MissionRewardViewModels created anew on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// ハプニング解決の発表 ViewModel
	/// </summary>
	public class HappeningCompleteViewModel : BasicViewModel
	{
		readonly HappeningModel m_happening;

		public HappeningCompleteViewModel(HappeningModel happening)
		{
			m_happening = happening;
		}

		public HappeningModel happening { get { return m_happening; } }

		/// <summary>
		/// ハプニングが起きていたビル
		/// </summary>
		public string buildingName
		{
			// Empty when the happening is not tied to a building.
			get { return m_happening.building != null ? m_happening.building.def.name : string.Empty; }
		}

		public bool isSupported { get { return m_happening.isSupported; } }

		public IEnumerable<MissionRewardViewModel> rewards
		{
			get { return m_happening.rewards.Select(r => new MissionRewardViewModel(r)); }
		}
	}
}
