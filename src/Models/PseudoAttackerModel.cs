/*
 * Presents a specialist item as an attacker by adopting the attacker definition that the item
 * refers to, while keeping the item itself reachable.
 */
using UnityEngine;
using President.Models.Defs;

namespace President.Models {
	public class PseudoAttackerModel : AttackerModel {
		Def<ItemDef>.Ref<SpecialistItemDef> m_item;

		public PseudoAttackerModel() {
		}

		public PseudoAttackerModel(Def<ItemDef>.Ref<SpecialistItemDef> item) {
			m_item = item;
			m_def = item.Value.attacker.Reference;
		}
		
		public SpecialistItemDef item {
			get { return m_item.Value; }
		}
	}
}
