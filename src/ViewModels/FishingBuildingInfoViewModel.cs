/*
 * Backs the fishing info for one building. It lists the building's fishing options, starts the
 * option chosen by index, and reports progress from the fishing record that is looked up in the
 * session once. With no record, both times read 0 and the remaining-time text is empty.
 */
using Message;
using President.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace President.ViewModels
{
	public class FishingBuildingInfoViewModel : ViewModel
	{
		const int MAX_FISHING_NUM = 3;

		BuildingModel m_building;
		FishingModel m_fish;

		public FishingBuildingInfoViewModel (UserModel user, BuildingModel build)
		{
			m_building = build;
			m_fish = Session.current.fishings.Get (build); 
		}

		public void OnFish (string param)
		{
			// The option index arrives as a string, and an index at or past the end of the list is
			// ignored.
			int index = int.Parse (param);
			if (m_building.fishingDefs.Count <= index) {
				return;
			}
			Models.Defs.FishingDef pd = m_building.fishingDefs [index];

			//Send to server;
			m_building.StartFishing (pd);
		}

		//釣り時間を解除
		public void OnFishingBoost ()
		{
			GameUI.Instance.FishingBoost ();
		}

		public float currentFishingTime
		{
			get { return m_fish == null ? 0 : (float)m_fish.progressFishing.TotalSeconds; }
		}

		public float totalFishingTime
		{
			get { return m_fish == null ? 0 : (float)m_fish.fishing.fishingTime.TotalSeconds; }
		}

		public string fishingRemainingTime
		{
			get {
				return m_fish == null ? string.Empty : string.Format(GameString.GetString(Common_msg.BUILDING_INFO_PRODUCT_FORMAT), LanguageHelper.FormatTimeSpan(m_fish.remainingFishing, 3));
			}
		}

		public List<string> fishingName
		{
			get { return m_building.fishingDefs.Select (f => f.name).ToList (); }
		}

		public int fishingNum
		{
			// Capped at three slots. Five definitions still give 3, while fishingName lists all
			// five.
			get { return Math.Min (m_building.fishingDefs.Count, MAX_FISHING_NUM); }
		}
		
		public bool IsBoostableFishing
		{
			get { return totalFishingTime > currentFishingTime; }
		}
	}
}
