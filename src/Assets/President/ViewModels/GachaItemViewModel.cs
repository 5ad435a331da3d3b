/*
 * Wraps one gacha item for display. The constructor looks up the item's building definition, which
 * supplies the icon and the info window, while the remaining count comes from the model and the
 * owned flag comes from the caller. A null model leaves every field unset, so the view shows an
 * empty slot with zero count and no image.
 */
using System.Linq;
using President;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.ViewModels;
using President.Views;
using UnityEngine;
using Message;

namespace Assets.President.ViewModels
{
	public class GachaItemViewModel : ViewModel
	{
		GachaItemModel m_model;
		BuildingDef m_def;
		bool m_alreadyGot;

		public GachaItemViewModel(ViewModel vm, GachaItemModel model, bool alreadyGot) : base(vm)
		{
			if(model != null) {
				m_model = model;
				m_def = Def<BuildingDef>.Get(model.buildingId);
				m_alreadyGot = alreadyGot;
			}
		}
		public GachaItemModel model
		{
			get
			{
				return m_model;
			}
		}
		public BuildingDef def
		{
			get
			{
				return m_def;
			}
		}
		public int num
		{
			get
			{
				return m_model != null ? m_model.rate : 0;
			}
		}

		public bool isNum
		{
			get
			{
				// The count is shown only for slots that have an icon, and only when box gacha is
				// enabled.
				return image != null && ConstantsDef.Instance.enableBoxGacha;
			}
		}

		public SpriteRepresentation image
		{
			get
			{
				return m_def != null ? m_def.icon : null;
			}
		}

		public bool gotBuilding
		{
			get
			{
				return m_alreadyGot;
			}
		}

		public bool isGotItem
		{
			get
			{
				return m_def.id == SingletonBehaviour<GachaManager>.Instance.ElectedModel.items.ToList().First().buildingId;
			}
		}

		public void OnInfo()
		{
			var infoVM = new InfoWindowViewModel(def.GetLastParam().GetTemporary());
			PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", infoVM);
		}
	}
}
