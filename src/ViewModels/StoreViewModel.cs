/*
 * Builds the store screen's state for one user. The constructor picks which store category groups
 * to show from session flags and store limits, then wraps each group in a menu entry. The other
 * properties read item counts, VIP progress and panel state from the user, constants and panel
 * each time they are read. Category filtering happens once, at construction, so later session
 * changes do not alter menu or menuCategoryGroups. The atom properties index the first four
 * configured atomic items, so that list needs at least four entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using President.Models;
using President.Models.Defs;
using System.Linq;

namespace President.ViewModels
{
    public class StoreViewModel : WalletViewModel
    {
        private const int GACHA_CATEGORY_ID = 13;

        private UserModel m_user;
        private PanelBuild m_panel;

        public Command OnGacha;
        public Command OnGoldTos;
        public Command OnComTrans;
        public Command OnPayment;


        public StoreViewModel(UserModel user, PanelBuild panel) : base(user) {
            m_user = user;
            m_panel = panel;
            // In multi sessions the single-only group ids are hidden. ToList copies them into a
            // new list, so the AddRange below extends only this local list and not the constants'
            // own collection.
            var hideIds =
                Grid.GridFacade.Instance.session.isMulti
                ? ConstantsDef.Instance.singleOnlyCategoryGroupIds.ToList()
                : new List<int>();
            // Categories blocked by a store limit are hidden as well. With no limit, only the
            // multi-session ids apply, or none at all.
            if (Grid.GridFacade.Instance.session.storeLimit != null)
			{
                hideIds.AddRange(Grid.GridFacade.Instance.session.storeLimit.block.categories);
			}
			// A group is kept only if its id equals no hidden id and it passes the event check. An
			// empty hide list keeps every group.
			menuCategoryGroups = Def<StoreCategoryGroupDef>.GetAll()
                .Where(x => hideIds.All(h => h != x.id))
                .Where(x => checkEnvetCategory(x)).ToList();
			// menu is built from the filtered groups in the same order, so menu[i] corresponds to
			// menuCategoryGroups[i].
			menu = menuCategoryGroups.Select(x => new StoreMenuViewModel(x, m_user)).Cast<ViewModel>().ToList();
        }

        /// <summary>
        /// Groups that are not events always pass. EVENT and GACHAEVENT groups pass only while the
        /// session's showEventShop is true and its showEnvetCategory contains the group id.
        /// </summary>
        public bool checkEnvetCategory(StoreCategoryGroupDef def)
        {
            
            if(def.type != CategoryType.EVENT && def.type != CategoryType.GACHAEVENT)
            {
                return true;
            }

            if(Grid.GridFacade.Instance.session.showEventShop == false)
            {
                return false;
            }

            return (Grid.GridFacade.Instance.session.showEnvetCategory.Contains(def.id));
        }

        public int atom1
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[0]);
            }
        }
        public int atom2
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[1]);
            }
        }
        public int atom3
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[2]);
            }
        }
        public int atom4
        {
            get
            {
                return m_user.items.GetCount(ConstantsDef.Instance.atomicItems[3]);
            }
        }
        public SpriteRepresentation atomSprite1
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[0].icon;
            }
        }
        public SpriteRepresentation atomSprite2
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[1].icon;
            }
        }
        public SpriteRepresentation atomSprite3
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[2].icon;
            }
        }
        public SpriteRepresentation atomSprite4
        {
            get
            {
                return ConstantsDef.Instance.atomicItems[3].icon;
            }
        }
		/// <summary>
		/// Forwarded from the panel on every read, so it follows the panel's current state.
		/// </summary>
		public bool isCategoryClosed {
			get{
				return m_panel.isCategoryClosed;
			}
		}

        public bool isShowTerms { get; set; }
        public bool isShowTermsBottom { get; set; }

        public bool isShareBuyableCount { get; set; }
        public int shareBuyableCount { get; set; }
        public int shareBuyableCountMax { get; set; }
        /// <summary>
        /// Shows what remains against the maximum: with shareBuyableCountMax 5 and
        /// shareBuyableCount 2 it gives "3/5".
        /// </summary>
        public string shareBuyables
        {
            get
            {
                return (shareBuyableCountMax - shareBuyableCount)+"/"+shareBuyableCountMax;
            }
        }


        public bool isShowVipBonuses { get; set; }


        public bool isVipLevelMax
        {
            get
            {
                return (m_user.vipLevel.GetNextLevel() == null);
            }
        }
        public int vipLevel
        {
            get
            {
                return m_user.vipLevel.GetValue();

            }
        }
        public int vipPoint
        {
            get
            {
                return m_user.vipPoint;
            }
        }
        /// <summary>
        /// At the top VIP level there is no next level, so 0 is returned instead of reading
        /// minPoint from a null level.
        /// </summary>
        public int nextVipPoint
        {
            get
            {                
                return isVipLevelMax ? 0 : m_user.vipLevel.GetNextLevel().minPoint;                            
            }
        }

        /// <summary>
        /// With vipPoint 120 and a next level needing 300, this reads "120/300". At the top level
        /// it reads "120/0".
        /// </summary>
        public string vipPointProgress
        {
            get{
                return vipPoint + "/" + nextVipPoint;
            }
        }


	    public bool isBack { get; set; }


        public int categoryOpenExp
        {
            get
            {
				return m_panel.categoryOpenExp;
            }
        }

        public List<ViewModel> menu { get; private set; }
        public List<StoreCategoryGroupDef> menuCategoryGroups { get; private set; }

        /// <summary>
        /// Gives the position of the group with id 13 in the full, unfiltered def list, not in the
        /// filtered menu. If no such group exists it returns 0, the same value as when that group
        /// comes first.
        /// </summary>
        public int gachaCategoryIndex
        {
            get
            {
                var indices = Def<StoreCategoryGroupDef>.GetAll()
                    .Select((x, i) => new { x, i })
                    .Where(v => v.x.id == GACHA_CATEGORY_ID)
                    .Select(v => v.i)
                    .ToArray();
                if (indices.Length > 0)
                {
                    return indices[0];
                }
                return 0;

            }
        }

        public global::Assets.President.ViewModels.GachaViewModel gacha
        {
            get;
            set;
        }


        public bool isPseudo
        {
            get
            {
                return Session.current.isPseudo;
            }
        }


	}
}
