/*
 * Lists the buildings assigned to one deck index and reports their count against 30 and their
 * summed stock cost against a limit. Update keeps only the given buildings flagged for this deck.
 * The count and cost getters check the flags again on each read, so an item unflagged after the
 * last Update drops out of both.
 */
using President.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.ViewModels
{
	public class DeckListViewModel : ViewModel
	{
		int m_deckIndex;
		List<TargetBuildingViewModel> m_deckItems;
		readonly int m_deckCostLimit;

		public DeckListViewModel (IEnumerable<TargetBuildingViewModel> list, int deckCostLimit, int deckIndex, ViewModel parent) : base (parent)
		{
			m_deckCostLimit = deckCostLimit;
			m_deckIndex = deckIndex;
			Update (list);
		}

		//画面表示用レイアウトをDeck上限数に合わせて調整する
		public List<TargetBuildingViewModel> items
		{
			get
			{
				// Pads the list to 30 entries for the layout, and every padding slot is the same
				// placeholder object. Example: 12 deck items get 18 placeholders.
				var empty = Enumerable.Repeat(TargetBuildingViewModel.CreatePlaceholder(), 30 - m_deckItems.Count);
				return m_deckItems.Concat(empty).ToList();
			}
		}

		public List<TargetBuildingViewModel> deck
		{
			get{ return m_deckItems; }
		}

		public int deckCount
		{
			get{ return m_deckItems.Count(b => b.IsSetDeck(m_deckIndex)); }
		}

		public string deckCountText
		{
			get{ return string.Format("{0}/{1}", deckCount, 30); }
		}

		public int deckCost
		{
			get{ return m_deckItems.Where(b => b.IsSetDeck(m_deckIndex)).Select(s => s.model.building.stockCost).Sum(); }
		}

		public string deckCostText
		{
			get{ return string.Format("{0}/{1}", deckCost, m_deckCostLimit); }
		}

		public bool isOverDeckCostLimit
		{
			get{ return deckCost > m_deckCostLimit; }
		}

		public void Update(IEnumerable<TargetBuildingViewModel> list)
		{
			m_deckItems = list.Where(x => x.IsSetDeck(m_deckIndex)).ToList();
			SetDirty ();
		}
	}
}
