/*
 * Builds the display for one gacha item set by padding the set's items into a fixed grid of slots
 * and exposing flags that pick a 6, 12 or 18 slot layout.
 */
using System.Collections.Generic;
using System.Linq;
using President;
using President.Models;
using President.ViewModels;

namespace Assets.President.ViewModels
{
	public class GachaSetViewModel : ViewModel
	{
		const int MAX_ITEM_COUNT = 18;
		GachaItemSetModel m_model; 

		public GachaSetViewModel(GachaItemSetModel model, List<int> alreadyGotBuildingIds)
		{
			m_model = model;
			items = 	new List<GachaItemViewModel>(12);

			// Always creates 18 slots. Positions past the set's item count get a null model and an
			// already-got flag of false, so the view draws empty cells.
			for(int i = 0; i <MAX_ITEM_COUNT; i++) {
				var m = new GachaItemViewModel(this, model.items.Count <= i ? null : model.items[i], (model.items.Count > i && alreadyGotBuildingIds.Contains(model.items[i].buildingId)));
				items.Add(m);
			}
		}

		public List<GachaItemViewModel> items { get;set; }
		public SpriteRepresentation backImage { get { return SpriteRepresentation.Common(m_model.filename); } }
		public string description { get { return m_model.description; } }

		public string startDate { get { return LanguageHelper.FormatDateTimeSort(m_model.startDateTime); } }
		public string endDate { get { return LanguageHelper.FormatDateTimeSort(m_model.endDateTime); } }

		/// <summary>
		/// The three flags are exclusive: up to 6 items sets item6, 7 to 12 sets item12, and more
		/// than 12 sets item18.
		/// </summary>
		public bool item6 { get { return m_model.items.Count <= 6; } }
		public bool item12 { get { return !item6 && !(m_model.items.Count > 12); } }
		public bool item18 { get { return m_model.items.Count > 12; } }
	}
}
