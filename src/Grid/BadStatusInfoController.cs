/*
 * Shows a popup explaining why a building is in a bad state and handles its buttons. ShowBadStatus
 * hides the move, shop and repair buttons, then picks one message in priority order: happening
 * effect, repairable, missing power or water, and finally a building with electricity or water cut
 * off from roads. Only the button matching that case is turned back on. Each button's Receiver is
 * set to this GameObject, where the On... handlers live. Every handler closes the popup first,
 * then starts a move, opens the shop, repair or info screen, or focuses the camera on a supplier.
 */
namespace President.Grid
{
    using System;
    using System.Linq;
    using Models;
    using Models.Defs;
    using App;
    using App.MainStates;
    using UnityEngine;

    public class BadStatusInfoController : BuildingHandler
    {
        [Serializable]
        public class Params
        {
            [SerializeField]
            public BadStatusInfo badStatusInfo;
        }

        PrefabHolder<BadStatusInfo> m_badStatusInfoInstance;

        public void Awake()
        {
            // The setup callback frames the camera event just above the balloon root and makes the
            // popup follow that root. It refreshes the position before reparenting the popup under
            // the game UI.
            m_badStatusInfoInstance = new PrefabHolder<BadStatusInfo>(parameters.badStatusInfoController.badStatusInfo, (instance) =>
            {
                instance.gameObject.GetComponent<CameraScreenEvent>().FrameIn(building.balloonRoot.position + new Vector3(0, 125, 0));

                instance.m_followObject = building.balloonRoot;
                instance.UpdatePosition();
                instance.transform.parent = GameUI.Instance.transform;
            });
        }

        public void ShowBadStatus()
        {
            m_badStatusInfoInstance.SetActive(true);
            var obj = m_badStatusInfoInstance.instance;
            obj.MoveButton.SetActive(false);
            obj.ShopButton.SetActive(false);
            obj.repairButton.SetActive(false);

            var model = building.buildingModel;
            var happeningModel = model.happeningEffect;

            // The text layout starts as true; several branches without a button switch it to
            // false.
            obj.SetTextPosition(true);

            // A happening effect has three outcomes. If support is in progress, the support text
            // is shown. If a rescue building exists, the message names the first one. Otherwise
            // the happening's own text is shown with the shop button.
            if(happeningModel != null)
            {
                if(happeningModel.isSupported)
                {
                    obj.Message.SetText(GameString.GetString(Message.Common_msg.BAD_STATUS_HAPPENING_SUPPORT_TITEL));
                    obj.SetTextPosition(false);
                }
                else if(model.hasRescueBuilding)
                {
                    obj.Message.SetText(string.Format(GameString.GetString(Message.Common_msg.BAD_STATUS_HAPPENING_SKILL_TITLE), model.rescueBuildings.First().def.name));
                    obj.SetTextPosition(false);
                }
                else
                {
                    obj.Message.SetText(happeningModel.GetBadStatusString());
                    obj.ShopButton.SetActive(true);
                }
            }
            else if(model.IsRepairable())
            {
                obj.Message.SetText(GameString.GetString(Message.Common_msg.BAD_STATUS_REPAIR_TITLE));
                obj.repairButton.SetActive(true);
            }
            else if(model.RequireElectricity() && !model.powerSupplied || model.RequireWater() && !model.waterSupplied)
            {
                // A building with no neighbouring road gets the road notice ahead of any shortage
                // message. The move button follows whether the facade's current user can move it.
                if(!model.neighboringRoads.Any()) // 孤島
                {
                    if(model.IsMoveable(Session.current.user))
                    {
                        obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_ROADS));
                        obj.MoveButton.SetActive(model.IsMoveable(facade.currentUser));
                    }
                    else
                    {
                        obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_ROADS_NOT_MOVABLE));
                        obj.SetTextPosition(false);
                    }
                }
                else if(model.RequireElectricity() && !model.powerSupplied && model.RequireWater() && !model.waterSupplied)
                {
                    obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_POWAR_AND_WATER));
                    obj.ShopButton.SetActive(true);
                    obj.ShopButtonText.SetText(GameString.GetString(Message.Common_msg.UI_TO_BUILDING));
                }
                else if(model.RequireElectricity() && !model.powerSupplied)
                {
                    obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_POWER));
                    obj.ShopButton.SetActive(true);
                    obj.ShopButtonText.SetText(GameString.GetString(Message.Common_msg.UI_TO_BUILDING));
                }
                else if(model.RequireWater() && !model.waterSupplied)
                {
                    obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_WATER));
                    obj.ShopButton.SetActive(true);
                    obj.ShopButtonText.SetText(GameString.GetString(Message.Common_msg.UI_TO_BUILDING));
                }
            }
            //水電気供給から離れてるの確認
            else if((model.electricity > 0 || model.water > 0)) //電気　||　水　を持ってる建物
            {
                if(!model.neighboringRoads.Any() && !model.isConnectedToRoadViaBridge)
                {
                    if(model.IsMoveable(Session.current.user))
                    {
                        obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_ROADS));
                        obj.MoveButton.SetActive(model.IsMoveable(facade.currentUser));
                    }
                    else
                    {

                        obj.Message.SetText(GameString.GetString(Message.Common_msg.BUILDING_NOTICE_ROADS_NOT_MOVABLE));
                    }
                }
            }

            // Receivers are assigned after every branch, so any button enabled above reports here.
            foreach(var button in obj.GetComponentsInChildren<Button>())
            {
                button.Receiver = gameObject;
            }
        }

        public void CloseBadStatus()
        {
            m_badStatusInfoInstance.SetActive(false);
        }

        public void OnBadStatusClose()
        {
            CloseBadStatus();
        }

        public void OnBadStatusMove()
        {
            CloseBadStatus();
            facade.StartSimpleMove(building, false);
        }

        /// <summary>
        /// With a happening, the shop is set up with the first rescuer. Without power, a user power
        /// supplier below max level is focused instead if one exists; otherwise store group 6
        /// opens. Missing water works the same way with group 7. If none of these cases applies,
        /// the shop state is entered with a null setup action.
        /// </summary>
        public void OnBadStatusShop()
        {
            var isWater = false;
            var goId = 0;

            CloseBadStatus();

            System.Action<ShopState> p = null;

            var happening = building.buildingModel.happeningEffect;

            if(happening != null)
            {
                p = (x) => x.Setup(happening.GetRescuers().First());
            }
            else if(!building.buildingModel.powerSupplied)
            {

                if(SelectPowerSupplier()) return;
                isWater = true;
                goId = 6;
            }
            else if(!building.buildingModel.waterSupplied)
            {
                if(SelectWaterSupplier()) return;
                isWater = true;
                goId = 7;
            }

            if(isWater)
            {
                p = (x) => x.Setup(Def<StoreCategoryGroupDef>.Get(goId));
            }

            App.Main.Instance.State().Enter<ShopState>(p);
        }

        #region Utility

        bool SelectWaterSupplier()
        {
            // Picks the first user building that supplies water and is below its max level. The
            // camera moves to and selects it over 1s; returning true tells OnBadStatusShop not to
            // open the shop.
            var w = Session.current.user.buildings.FirstOrDefault(x => x.IsWaterSupplier() && x.level != x.GetMaxLevel());

            if(w != null)
            {
                var camera = GridCamera.Instance;
                var waterSuppler = GridFacade.Instance.Retrieve(w);

                camera.MoveAndSelectBuilding(waterSuppler, 1f, Tweening.Methods.easeInOutQuad);
                return true;
            }

            return false;
        }

        bool SelectPowerSupplier()
        {
            // Same as SelectWaterSupplier, but for the first electricity supplier below its max
            // level.
            var e = Session.current.user.buildings.FirstOrDefault(x => x.IsElectricitySupplier() && x.level != x.GetMaxLevel());

            if(e != null)
            {
                var camera = GridCamera.Instance;
                var primaryConnector = GridFacade.Instance.Retrieve(e);

                camera.MoveAndSelectBuilding(primaryConnector, 1f, Tweening.Methods.easeInOutQuad);
                return true;
            }

            return false;
        }

        #endregion

        public void OnBadStatusRepair()
        {
            CloseBadStatus();
            GameUI.Instance.ShowRepair(building.buildingModel);
        }

        public void OnBadStatusInfo()
        {
            CloseBadStatus();
            GameUI.Instance.ShowBuildingInfo(building.buildingModel.def, building.buildingModel);
        }

        protected override void OnReleaseImpl()
        {
            m_badStatusInfoInstance.SafeSetActive(false);
        }
    }
}
