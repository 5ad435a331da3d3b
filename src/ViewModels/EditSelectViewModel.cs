using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// The layout save slots of edit mode. Selecting a slot passes its index.
	/// </summary>
	public class EditSelectViewModel : BasicViewModel
	{
		readonly List<EditSaveDataModel> m_slots;

		public event CommandWithArg OnSelect = (_) => { };

		public EditSelectViewModel(List<EditSaveDataModel> slots)
		{
			m_slots = slots;
		}

		/// <summary>
		/// "Layout 1", "Layout 2"... for each slot.
		/// </summary>
		public List<string> names
		{
			get { return m_slots.Select((s, i) => Msg(Message.Common_msg.EDIT_SAVEDATA_NAME, i + 1)).ToList(); }
		}

		/// <summary>
		/// True for a slot that has never been saved.
		/// </summary>
		public List<bool> isEmpty
		{
			get { return m_slots.Select(s => s.buildings == null).ToList(); }
		}

		public string emptyText
		{
			get { return Msg(Message.Common_msg.EDIT_NO_DATA); }
		}

		void Select(object index)
		{
			OnSelect(index);
		}
	}
}
