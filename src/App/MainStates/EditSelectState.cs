using System.Collections.Generic;
using President.Models;
using President.ViewModels;

namespace President.App.MainStates
{
	/// <summary>
	/// Edit mode's slot picker: the player picks a saved layout to edit on the field, or leaves
	/// edit mode. Saving or cancelling an edit comes back here.
	/// </summary>
	public class EditSelectState : PlayingState
	{
		const int SLOT_COUNT = 3;

		List<EditSaveDataModel> m_slots;

		protected override void EnterImpl()
		{
			// Slots are created on first use and kept in the player's prefs.
			if (prefs.fieldSaveData == null) {
				prefs.fieldSaveData = new List<EditSaveDataModel>();
			}
			while (prefs.fieldSaveData.Count < SLOT_COUNT) {
				prefs.fieldSaveData.Add(new EditSaveDataModel());
			}
			m_slots = prefs.fieldSaveData;

			var vm = new EditSelectViewModel(m_slots);
			vm.OnRequestClose += Back;
			vm.OnRequestBack += Back;
			vm.OnSelect += OnSelect;
			m_basePanel = panels.Show<BasicPanel>("EditSelectPanel", vm);
		}

		void OnSelect(object index)
		{
			var slot = m_slots[(int)index];
			Enter<EditSaveDataState>(s => s.Setup(slot));
		}

		public override void OnBack()
		{
			if (!ViewPanelsHide()) Back();
		}

		void Back()
		{
			Enter<InGameState>();
		}
	}
}
