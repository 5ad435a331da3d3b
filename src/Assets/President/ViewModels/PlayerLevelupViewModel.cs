/*
 * Builds the level-up screen's list of unlocks for one level and pages through it six entries at a
 * time. The constructor runs the lazy unlockViewModels iterator once and keeps the result, so
 * paging always reads that fixed list. Store buildings with no gold price that StoreLimitModel
 * does not block come first, followed by one group row per building group tied to this level.
 * OnPrev and OnNext change the page and call SetDirty so the view re-reads isNext, isPrev and
 * unlockItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President;
using President.Models;
using President.Models.Defs;
using President.ViewModels;

namespace Assets.President.ViewModels
{
	public class PlayerLevelupViewModel : ViewModel
	{
		private const int ItemNumPerPage = 6;
		private LevelDef levelDef;
		private List<ViewModel>	m_unlockViewModels;
		private int m_currentPage;

		public LevelDef def { get { return this.levelDef; } }
        public List<ViewModel> UnlockViewModels { get { return m_unlockViewModels; } }

        public string title { get { return string.Format(GameString.GetString(Message.Common_msg.LEVEL_UP), levelDef.people); } }
        /// <summary>
        /// True while entries remain past this page: with 14 entries, page 1 gives 12 &lt; 14
        /// (true) and page 2 gives 18 &lt; 14 (false).
        /// </summary>
        public bool isNext { get { return (m_currentPage + 1) * ItemNumPerPage < m_unlockViewModels.Count; } }
        public bool isPrev { get { return m_currentPage > 0; } }
        /// <summary>
        /// The count is clamped to what remains, so with 14 entries page 2 starts at index 12 and
        /// returns 2 entries.
        /// </summary>
        public List<ViewModel> unlockItems { get { int start = m_currentPage * ItemNumPerPage;
            return m_unlockViewModels.GetRange(start, Math.Min(ItemNumPerPage, m_unlockViewModels.Count - start)); } }

		private IEnumerable<ViewModel> unlockViewModels {
			get {
				StoreLimitModel limitModel = new StoreLimitModel();
                // Only buildings whose raw gold price is 0 are listed as released.
                var released = StoreBuildingDef.Get(levelDef).Where(x => x.GetRawPrice().gold == 0);
                var exclude = released.Where(b => !limitModel.isBlocked(b));

                foreach (var building in exclude) {
                    yield return new LevelupUnlockBuildingViewModel(building);
                }

                // Kept as a list because the query below scans it once for each BuildingGroupDef.
                var upgraded = LevelBuildingGroupDef.GetAll().Where(x => x.level.id == levelDef.id).Select(x => x.group).ToList();

                // Groups are kept only when a group upgraded at this level matches, and each
                // group appears once because of Distinct.
                var unlockedGroups = Def<BuildingGroupDef>.GetAll().Where(x => upgraded.Any(g => g == x.group)).Where(x => !limitModel.isBlocked(x.building)).Select(x => x.group).Distinct();

				// Maps each distinct group back to its LevelBuildingGroupDef for this same level.
				foreach (var levelGroup in unlockedGroups.Select(group => LevelBuildingGroupDef.Get(levelDef, group))) {
					yield return new LevelupUnlockGroupViewModel(levelGroup);
				}
			}
		}
        protected void OnPrev()
        {
            if (m_currentPage > 0)
            {
                m_currentPage--;
            }
            SetDirty();
        }
        public void OnNext()
		{
            m_currentPage++;
            SetDirty();
		}
		public PlayerLevelupViewModel(LevelDef def) {
			this.levelDef = def;
            // levelDef must be set first because the iterator reads it, and ToList gives paging
            // one stable list.
            m_unlockViewModels = unlockViewModels.ToList();
		}
	}
	public class LevelupUnlockBuildingViewModel : ViewModel
	{
		/// <summary>
		/// Building rows are always new and show 0 for both counts, unlike group rows.
		/// </summary>
		public bool	isNew	{ get { return true; } }
		public SpriteRepresentation icon	{ get { return storeBuildingDef.building.icon; } }
		public string description	{ get { return storeBuildingDef.building.name; } }
        public int prevNum { get { return 0;} }
        public int currentNum { get { return 0; } }
        
        public LevelupUnlockBuildingViewModel(StoreBuildingDef store)
		{
			this.storeBuildingDef = store;
		}
		private StoreBuildingDef storeBuildingDef;
	}
	public class LevelupUnlockGroupViewModel : ViewModel
	{
		public bool isNew { get { return false; } }
        public SpriteRepresentation icon { get { var g = Def<BuildingGroupDef>.GetAll().FirstOrDefault(x => x.group == m_def.group) ; return g != null ? g.building.icon : null; } }
        public string description { get { return GameString.GetString(Message.Common_msg.BUILDING_INFO_MAX_BUILD); } }
        public int prevNum {
            // The previous entry in the level indexer supplies the earlier cost, and currentNum
            // shows this level's cost.
            get { var prevDef = Def<LevelBuildingGroupDef>.Indexer<LevelIndexer>().GetPrev(m_def); return prevDef.cost; }
        }

        public int currentNum { get { return m_def.cost; } }

		public LevelupUnlockGroupViewModel(LevelBuildingGroupDef group)		{
			m_def = group;
		}
		private LevelBuildingGroupDef	m_def;
	}
}
