/*
 * Lets the user pick a ticket item to spend on either a building or a shipment with a fixed finish
 * time. The constructor records the target and builds one child view model per ticket definition,
 * using the user's count at that moment. Selecting a child writes back into the parent's
 * selectedItem, which drives isSelect and the description text. remainingTime is recomputed from
 * the current time on every read, using the countdown that fits the target's state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using President.Models;
using President.Models.Defs;
using President.Grid;

namespace President.ViewModels
{
    public class UseTicketViewModel : BasicViewModel
    {
        /// <summary>
        /// チケットViewModel.
        /// </summary>
        public class TicketViewModel : ViewModel
        {
            /// <summary>
            /// Back-reference used to read and write the parent's shared selection.
            /// </summary>
            private UseTicketViewModel m_parent;
            private ItemModel          m_ticket;

            public TicketViewModel(UseTicketViewModel parent, ItemModel view) : base(parent)
            {
                m_ticket = view;
                m_parent = parent;
            }

            public ItemModel ticket
            {
                get { return m_ticket; }
            }

            protected void OnSelect()
            {
                // Tickets the user has none of cannot be selected; the call leaves the current
                // selection as it is.
                if (m_ticket.count <= 0)
                {
                    return;
                }

                m_parent.selectedItem = this;
            }

            public bool isSelect
            {
                // Compares references, so only the exact object stored in the parent counts as
                // selected.
                get { return m_parent.selectedItem == this; }
            }

            public bool isNotExist
            {
                get
                {
                    return m_ticket.count <= 0;
                }
            }

            public string name
            {
                get
                {
                    return m_ticket.item.name;
                }
            }

            public SpriteRepresentation image
            {
                get
                {
                    return m_ticket.item.icon;
                }
            }

            public int num
            {
                get
                {
                    return m_ticket.count;
                }
            }
        }


        public Command           OnOk;
        public Command           OnSelect;
        public Command           OnCancel;

        private UserModel        m_user;
        private Building         m_targetBuilding;
        private UseTicketViewModel     m_parent;
        public bool isSkillBoost;

        [SerializeField]
        protected TextMeshHelper m_remainingTime;
        private System.TimeSpan    m_remain;
        private System.Nullable<System.DateTime> m_finishedAt;
        private List<TicketViewModel>    m_tickets;
        private TicketViewModel          m_selectedTicket;

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="building"></param>
        public UseTicketViewModel(UserModel user, Building building)
        {
            m_user = user;
            m_targetBuilding = building;
            // The building constructor leaves m_finishedAt null, so remaining time comes from the
            // building's state.
            GetTickets();
        }

        public UseTicketViewModel(UserModel user, System.DateTime shipping)
        {
            m_user = user;
            // With a shipping time set, remaining time is always that time minus now, whatever
            // else is set.
            m_finishedAt = shipping;
            // GetTickets lists every TICKET-type item, including ones with a count of 0, and
            // counts are not refreshed until it runs again. Running it again creates new objects,
            // so an earlier selection no longer matches any listed ticket.
            GetTickets();
        }

        public System.TimeSpan remainingTime
        {
            get
            {
                return SetRemainingTime();
            }
        }

        /// <summary>
        /// Precedence: a fixed finish time comes first. For a building, it then checks in order:
        /// the active skill countdown when isSkillBoost is set, construction time if unfinished,
        /// promotion or removal time, item production, generated item, coin production, and
        /// otherwise zero. Results are not clamped, so they go negative once the moment has passed.
        /// </summary>
        private System.TimeSpan SetRemainingTime()
        {
            if (m_finishedAt != null)
            {
                return ((System.DateTime)m_finishedAt - TimeProvider.time);
            }

            if (m_targetBuilding != null)
            {
                BuildingModel building = m_targetBuilding.buildingModel;

                if ((isSkillBoost == true))
                {
                    return building.activeSkillRemainings;
                }
                else if (!building.completed)
                {
                    return building.buildingTimeRemainings;
                }
                else 
                {
                    if (building.toBePromotedOrRemoved)
                    {
                        return building.promotion.GetRemainingTime(building);
                    }
                    else if (ProductItemsExtension.HasProductItem(building))
                    {
                        ProductItemModel productItem = building.productItem;
                        var startedAt = productItem.GetStartedAt(building);
                        // Elapsed time is scaled by the building's production speed and truncated
                        // to whole seconds. For example, 100 real seconds at speed 1.5 count as
                        // 150, so an item needing 600 seconds has 450 left.
                        int elapsed = (int)(TimeSpanExtensions.Mul(TimeProvider.time - startedAt, (double)building.speedForProduce).TotalSeconds);
                        double needTime = productItem.GetItem(0).time.TotalSeconds;
                        return System.TimeSpan.FromSeconds(needTime - elapsed);
                    }
                    else if (BuildingGenerateItemExtension.HasGenerateItem(building))
                    {
                        var elapsed = building.timeElapsedForProduce;
                        return (System.TimeSpan)BuildingGenerateItemExtension.GetGenerateItem(building).time - elapsed;
                    }
                    else if (IHasBuildingParameterExtensions.CanProduceCoin(building))
                    {
                        // Coin countdown: the building's increase interval minus the time since
                        // coins were last collected.
                        System.TimeSpan elapsed = TimeProvider.time - building.collectedAt;
                        return building.increaseTime - elapsed;
                    }
                    else
                    {
                        return System.TimeSpan.Zero;
                    }
                }
            }

            return System.TimeSpan.Zero;
        }

        /// <summary>
        /// チケット一覧.
        /// </summary>
        public List<TicketViewModel> tickets
        {
            get { return m_tickets; }
        }

        /// <summary>
        /// チケットViewModel一覧を作る.
        /// </summary>
        public void GetTickets()
        {
            // 魔法チケットのItemDef.
            List<ItemDef> ticketDef = ItemDef.getFromType(ItemDef.TYPE.TICKET);

            // ItemModel に変換
            // TicketViewModel に変換
            m_tickets = ticketDef
                .Select(x => new ItemModel(x, m_user.items.GetCount(x)))
                .Select(x => new TicketViewModel(this, x))
                .ToList();
        }

        /// <summary>
        /// 選択中のチケットViewModel.
        /// </summary>
        public TicketViewModel selectedItem
        {
            get { return m_selectedTicket; }
            // SetDirty runs on every assignment, including null or the ticket that is already
            // selected.
            set
            {
                m_selectedTicket = value;
                SetDirty();
            }
        }

        /// <summary>
        /// 説明テキスト.
        /// </summary>
        public string description
        {
            get
            {
                return GetItemDescription();
            }
        }

        /// <summary>
        /// チケットの説明テキストを取得する。
        /// </summary>
        private string GetItemDescription()
        {
            // With no selection, the common SELECT_TICKET message is returned instead of an item
            // description.
            if (selectedItem != null)
            {
                return selectedItem.ticket.item.description;
            }
            else
            {
                return GameString.GetString(Message.Common_msg.SELECT_TICKET);
            }
        }

        /// <summary>
        /// パネルを閉じる
        /// </summary>
        public void ClosePanel()
        {
            OnRequestClose();
        }
    }
}
