/*
 * Shows a building's mining state and up to two mining items, and starts mining when one of them
 * is chosen. Item counts come from the session's logged-in user. Depth values are read only while
 * the building is mining; otherwise they are empty or zero. OnFirstItem and OnSecondItem pass the
 * item, and whether the user lacks it, to Mining. Mining either waits out a short throttle, starts
 * mining, shows an alert, or offers to buy the item with gold.
 */
using President.Models;
using System.Linq;
using President.Models.Defs;
using System;
using System.Collections.Generic;
using UnityEngine;
using President.App.MainStates;

namespace President.ViewModels
{
    public class MiningBuildingInfoViewModel : ViewModel
    {
        UserModel m_buildingUser;
        UserModel m_loginUser;
        BuildingModel m_building;

        public MiningBuildingInfoViewModel(UserModel user, BuildingModel build)
        {
            m_buildingUser = user;
            m_building = build;
            // Counts and payment checks use this session user.
            m_loginUser = Session.current.user;
        }

        public bool enableMiningFirstItem
        {
            get { return m_building.def.miningItems.Any(); }
        }

        public bool enableMiningSecondItem
        {
            // The second item needs at least two mining items; the first check also covers an
            // empty list.
            get { return enableMiningFirstItem && m_building.def.miningItems.Count >= 2; }
        }

        public string firstItemName
        {
            get { return enableMiningFirstItem ? m_building.def.miningItems[0].name : string.Empty; }
        }
        public string secondItemName
        {
            get { return enableMiningSecondItem ? m_building.def.miningItems[1].name: string.Empty; }
        }
        public SpriteRepresentation firstItemIcon
        {
            get { return enableMiningFirstItem ? m_building.def.miningItems[0].icon : null; }
        }
        public SpriteRepresentation secondItemIcon
        {
            get { return enableMiningSecondItem ? m_building.def.miningItems[1].icon : null; }
        }

        public string currentFirstItemCount
        {
            // Inserts the user's count of the item into a localized message.
            get { return enableMiningFirstItem ? string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BUILD_BOOST_GOLD_REAMINING), m_loginUser.items.GetCount(m_building.def.miningItems[0])) : string.Empty; }
        }

        public string currentSecondItemCount
        {
            get
            {
                return enableMiningSecondItem ? string.Format(GameString.GetString(Message.Common_msg.CONFIRM_BUILD_BOOST_GOLD_REAMINING), m_loginUser.items.GetCount(m_building.def.miningItems[1])) : string.Empty;
            }
        }

        public bool haveMiningFirst
        {
            get { return enableMiningFirstItem && m_loginUser.items.GetCount(m_building.def.miningItems[0]) > 0; }
        }
        
        public bool haveMiningSecond
        {
            get { return enableMiningSecondItem && m_loginUser.items.GetCount(m_building.def.miningItems[1]) > 0; }
        }

        public string depthInfo
        {
            get
            {
		        // Shows total depth over the depth of the next level, for example "35m/50m".
		        return m_building.isMining ? string.Format("{0}m/{1}m", m_building.miningModel.depth, m_building.miningModel.nextLevelTotalDepth) : string.Empty;
            }
        }

        public float currentDepth
        {
            get
            {
		        return m_building.isMining ? m_building.miningModel.currentLevelDepth : 0f;
            }
        }

        public float totalDepth
        {
            get
            {
		        return m_building.isMining ? m_building.miningModel.nextLevelDepth : 0;
            }
        }

        /// <summary>
        /// Indexes the list directly, so the building must have at least one mining item;
        /// OnSecondItem needs two.
        /// </summary>
        public void OnFirstItem()
        {
            Mining(m_building.def.miningItems[0], !haveMiningFirst);
        }

        public void OnSecondItem()
        {
            Mining(m_building.def.miningItems[1], !haveMiningSecond);
        }

        private void Mining(ItemDef item, bool insufficient)
        {
            // Ignores calls made within 3 seconds of the last mining start: if mining started at
            // t, a call at t+2s returns here.
            if (m_building.miningModel.lastMiningAt.AddSeconds(3) > TimeProvider.time) { return; }
            // If the user has the item, mining starts with it.
            if (!insufficient)
            {
                m_building.StartMining(item);
            }
            else if (!Session.current.isMyCity)
            {
                GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.INSUFFICIENT_ITEM_TITLE), () => { });
            }
            else
            {
                // In the user's own city, a one-item list is priced in gold and a confirmation
                // dialog is shown.
                var itemList = new List<ItemModel>{new ItemModel(item.Reference)};
                var viewmodel = new UseGoldForItemViewModel(itemList);
                var dialog = GameUI.Instance.ShowUsedGoldForItemConfirm(viewmodel);
                dialog.OnOk += () =>
                {
                    // Affordability is checked when OK is clicked, not when the dialog opens.
                    var canPayCost = m_loginUser.IsPayable(itemList.GetGoldPrice());
                    if (canPayCost)
                    {
                        m_building.StartMining(item, true);
                    }
                    else
                    {
                        GameUI.Instance.ShowInsufficient(canPayCost);
                    }
                };
            }
        }
    }
}
