/*
 * Summarises a list of attack logs: the constructor merges all item rewards by item id, then
 * getters total coins and development points, show the first three logs and page the merged
 * rewards ten per page. GoNextPage advances the page and wraps back to the first one.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using President.Models;
using President.Models.Apis.Attack;

namespace President.ViewModels
{
	public class AttackLogViewModel : ViewModel
	{
		const int ITEM_COUNT_PER_PAGE = 10;
		
		List<AttackLogModel> m_model;
		
		List<ItemReward> m_robbedItems;
		
		int currentPage;
		
		/// <summary>
		/// リプレイ
		/// </summary>
		public event Action<int> OnReplay;
		/// <summary>
		/// 復讐
		/// </summary>
		public event Action<int> OnRevenge;
		/// <summary>
		/// 完了
		/// </summary>
		public Command OnOk = delegate() {};

		/// <summary>
		/// 次へボタン押されたときの処理
		/// </summary>
		public event Command GoNextPage;

		public AttackLogViewModel (List<AttackLogModel> model)
		{
			m_model = model;

			// Only ItemReward entries count; each new id gets a fresh ItemReward copy so adding to
			// it leaves the logs' own rewards unchanged, e.g. values 3 and 4 for one id become a
			// single entry of 7.
			var items = model.SelectMany(x => x.items)
				.OfType<ItemReward>();
			var dic = new Dictionary<int, ItemReward>();
			foreach(var item in items){
				if(dic.ContainsKey(item.item.id)){
					dic[item.item.id].value += item.value;
				} else {
					var iReward = new ItemReward();
					iReward.item = item.item;
					iReward.value = item.value;
					dic.Add(item.item.id, iReward);
				}
			}

			// 獲得アイテム
			m_robbedItems = dic.Values.ToList();

			// 次ページに行くボタンのイベント設定
			GoNextPage = new Command (onNextPage);
		}


		/// <summary>
		/// 襲撃者（報復）
		/// </summary>
		public IEnumerable<AttackLogItemViewModel> logList {
			get {
				// Only the first three logs are listed; each row's replay and revenge commands
				// capture that log's attack id and attacker id.
				return m_model.Take (3).Select (m => new AttackLogItemViewModel (m, new Command (() => OnReplay (m.userAttackId)), new Command (() => OnRevenge (m.user.id))));
			}
		}

        /// <summary>
        /// コインの合計
        /// </summary>
        public int coin {
			get { return m_model.Select (x => x.coin).Sum (); }
		}

        /// <summary>
        /// 収入
        /// </summary>
        public int dp {
			get { return  m_model.Select (x => x.developPoint).Sum (); }
		}
		public Color dpColor {
			get { return dp <= 0 ? Color.white : Color.green; }
		}

        /// <summary>
        /// 獲得品が複数ページにまたがっているか
        /// </summary>
		public bool hasMultiplePages {
			get { return m_robbedItems.Count > ITEM_COUNT_PER_PAGE; }
		}

		private void onNextPage () {
			// maxPage is zero-based: 25 items give 24 / 10 = 2, so pages run 0, 1, 2 and then back
			// to 0; with no items integer division gives 0.
			int maxPage = (m_robbedItems.Count - 1) / ITEM_COUNT_PER_PAGE;

			currentPage = (maxPage <= currentPage) ? 0 : currentPage + 1;
			SetDirty();
		}

		/// <summary>
		/// 獲得品
		/// 
		/// n個の商品に対して、n行
		/// </summary>
		public IEnumerable<BattleRewardViewModel> items{
			get{ 
				return m_robbedItems
					.Skip(ITEM_COUNT_PER_PAGE * currentPage)
					.Take(ITEM_COUNT_PER_PAGE)
					.Select(x => new BattleRewardViewModel(x, Session.current.user));
			}
		}
	}
}
