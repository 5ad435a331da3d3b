/*
 * Holds one page of the picture book. SetItems swaps in a page model and wraps its entries, the
 * getters format its counts and header image, and AdvertiseNewItem steps a highlight around
 * entries that are new or have an unopened reward. Clicks and page turns go out as events.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 図鑑 ViewModel。一つのイベントのページを持ち、前後のページへめくる。新しく見つかったものは
	/// 順に目立たせる
	/// </summary>
	public class PictureBookViewModel : BasicViewModel
	{
		PictureBookItemListModel m_model;
		List<PictureBookItemViewModel> m_items = new List<PictureBookItemViewModel>();
		int m_advertiseIndex = -1;

		/// <summary>
		/// 一つを押した (引数は PictureBookItemModel)
		/// </summary>
		public event CommandWithArg OnClick = (_) => { };

		public event Command OnNext = () => { };
		public event Command OnPrevious = () => { };

		public void SetItems(PictureBookItemListModel model)
		{
			m_model = model;
			m_items = model.items.Select(x => new PictureBookItemViewModel(x, this)).ToList();
			// A new page starts with no highlight, so the next AdvertiseNewItem begins at its
			// first entry.
			m_advertiseIndex = -1;
			SetDirty();
		}

		public List<PictureBookItemViewModel> items { get { return m_items; } }

		/// <summary>
		/// An id of 0 means there is no page in that direction.
		/// </summary>
		public bool hasNext { get { return m_model != null && m_model.nextId != 0; } }
		public bool hasPrevious { get { return m_model != null && m_model.previousId != 0; } }

		public SpriteRepresentation headImage
		{
			get { return m_model == null ? null : SpriteRepresentation.UI(m_model.headImageName); }
		}

		/// <summary>
		/// "found/all", e.g. "3/10".
		/// </summary>
		public string capturedCount
		{
			get { return m_model == null ? string.Empty : string.Format("{0}/{1}", m_model.capturedTargetCount, m_model.totalTargetCount); }
		}

		public string rewardCount
		{
			get { return m_model == null ? string.Empty : string.Format("{0}/{1}", m_model.receivedRewardCount, m_model.totalRewardCount); }
		}

		/// <summary>
		/// The item now made to stand out, or null.
		/// </summary>
		public PictureBookItemViewModel advertisedItem
		{
			get { return m_advertiseIndex >= 0 && m_advertiseIndex < m_items.Count ? m_items[m_advertiseIndex] : null; }
		}

		/// <summary>
		/// Moves the highlight to the next item that is new or has a reward to open.
		/// </summary>
		public void AdvertiseNewItem()
		{
			// Scans the entries circularly, starting after the current one. With 5 entries, the
			// highlight at 3 and new entries at 1 and 4, it picks 4, then 1 on the next call. An
			// empty list skips the loop; if nothing qualifies, the highlight stays where it was.
			for (int n = 1; n <= m_items.Count; n++) {
				var index = (m_advertiseIndex + n) % m_items.Count;
				var item = m_items[index];
				if (item.isNew || item.hasUnopenedReward) {
					m_advertiseIndex = index;
					SetDirty();
					return;
				}
			}
		}

		void Select(object item)
		{
			var vm = item as PictureBookItemViewModel;
			// Hands out the underlying item model for a wrapped entry, or the argument unchanged
			// otherwise.
			OnClick(vm != null ? vm.item : item);
		}

		void Next()
		{
			OnNext();
		}

		void Previous()
		{
			OnPrevious();
		}
	}
}
