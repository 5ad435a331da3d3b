using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Models.Defs.Internals;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦中のビル買収の窓 ViewModel。買収を行う自分の本社・支社を左右で選び、値段と成功率を見せる
	/// </summary>
	public class BuyoutWindowViewModel : ViewModel
	{
		readonly BuildingModel m_target;
		readonly UserModel m_user;
		readonly List<BuildingModel> m_branches;
		int m_selectBranchNumber;

		public event Command OnYes = () => { };
		public event Command OnNo = () => { };
		public event Command OnLeft = () => { };
		public event Command OnRight = () => { };

		public BuyoutWindowViewModel(BuildingModel target, UserModel user)
		{
			m_target = target;
			m_user = user;
			m_branches = user.buildings.Own(user)
				.Where(b => b.completed && (b.def.type.isHead || b.def.type.isBranch))
				.ToList();
		}

		public BuildingModel targetBuilding { get { return m_target; } }

		/// <summary>
		/// Wraps around both ways, so left from the first office goes to the last.
		/// </summary>
		public int selectBranchNumber
		{
			get { return m_selectBranchNumber; }
			set
			{
				var count = m_branches.Count;
				m_selectBranchNumber = count == 0 ? 0 : ((value % count) + count) % count;
			}
		}

		/// <summary>
		/// The own office that runs the buyout; null when the player has none.
		/// </summary>
		public BuildingModel selectBranch
		{
			get { return m_branches.Count == 0 ? null : m_branches[m_selectBranchNumber]; }
		}

		public bool hasManyBranches { get { return m_branches.Count > 1; } }

		public PriceModel price { get { return m_target.buyoutPrice; } }

		public int coin { get { return (int)price.coin; } }

		public bool isPayable { get { return m_user.IsPayable(price); } }

		/// <summary>
		/// The chance in percent that the buyout succeeds at its price.
		/// </summary>
		public float currentRate
		{
			get
			{
				var rates = ((IBuildingParameter)m_target.buildingParam).buyoutRates;
				if (rates == null) return 100f;
				return UnityEngine.Mathf.Clamp01(rates.GetSuccessRateWithPriceRate(1f)) * 100f;
			}
		}

		public string name { get { return m_target.def.name; } }
		public SpriteRepresentation image { get { return m_target.def.icon; } }
		public string branchName { get { return selectBranch != null ? selectBranch.def.name : string.Empty; } }
	}
}
