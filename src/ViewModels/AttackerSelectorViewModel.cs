/*
 * Lists the player's attackers that have a count above zero, one row view model each, and keeps
 * the selection. Each row holds its selector as parent: its OnSelect calls Select here, and
 * isSelected compares the row with the current choice. Choices leave as references made once per
 * row, and GetAttacker maps an outside reference to this list's own instance by id.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using AttackerRef = President.Def<President.Models.Defs.ItemDef>.Ref<President.Models.Defs.SpecialistItemDef>;

namespace President.ViewModels
{
	/// <summary>
	/// ライバル都市で送り出すスペシャリスト (攻撃する者) を選ぶ ViewModel。持っている者を並べ、
	/// 選んでいる者と直前に選んでいた者を覚える
	/// </summary>
	public class AttackerSelectorViewModel : ViewModel
	{
		/// <summary>
		/// 一人分
		/// </summary>
		public class AttackerViewModel : ViewModel
		{
			public AttackerViewModel(AttackerSelectorViewModel parent, ItemModel item) : base(parent)
			{
				this.item = item;
				// Made once per row, so every getter below returns this same instance for the row.
				reference = new AttackerRef(item.item.id);
			}

			public ItemModel item { get; private set; }
			public AttackerRef reference { get; private set; }
			public string name { get { return item.item.name; } }
			public SpriteRepresentation icon { get { return item.item.icon; } }
			public int count { get { return item.count; } }
			public bool isSelected { get { return ((AttackerSelectorViewModel)parent).m_selected == this; } }

			void OnSelect()
			{
				((AttackerSelectorViewModel)parent).Select(this);
			}
		}

		readonly List<AttackerViewModel> m_attackers;
		AttackerViewModel m_selected;
		AttackerViewModel m_lastSelected;

		public AttackerSelectorViewModel()
		{
			// The rows are fixed here; only attackers with a count above zero at this point get
			// one.
			m_attackers = Session.current.user.items.GetAttackers()
				.Where(x => x.count > 0)
				.Select(x => new AttackerViewModel(this, x))
				.ToList();
		}

		public List<AttackerViewModel> attackers { get { return m_attackers; } }

		void Select(AttackerViewModel attacker)
		{
			// Tapping the selected one again lets go of it.
			m_lastSelected = m_selected;
			// Selecting A and then A again leaves m_selected null and m_lastSelected A.
			m_selected = m_selected == attacker ? null : attacker;
			SetDirty();
		}

		/// <summary>
		/// Null when nothing is selected.
		/// </summary>
		public AttackerRef GetSelectedAttacker()
		{
			return m_selected != null ? m_selected.reference : null;
		}

		public AttackerRef GetLastSelectedAttacker()
		{
			return m_lastSelected != null ? m_lastSelected.reference : null;
		}

		/// <summary>
		/// The reference held in this list for the same attacker, so callers can compare
		/// references by identity.
		/// </summary>
		public AttackerRef GetAttacker(AttackerRef item)
		{
			if (item == null) return null;
			// Null when no row has that id.
			var found = m_attackers.FirstOrDefault(a => a.reference.id == item.id);
			return found != null ? found.reference : null;
		}

		public List<AttackerRef> GetAllAttackers()
		{
			return m_attackers.Select(a => a.reference).ToList();
		}
	}
}
