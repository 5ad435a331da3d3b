/*
 * Shows a building's info panel while the building is selected and turns the panel's buttons into
 * actions. Awake sets up a prefab holder whose factory builds a view model for the building and
 * its owner, subscribes six button handlers and parents the view under the game UI root. The
 * release and damage buttons both read the definition's first needed item. With enough of that
 * item they act directly; otherwise they ask to pay with gold through a confirm dialog. Destroy
 * and release both hide the panel when it is showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.ViewModels;
using President.App;
using President.App.MainStates;

namespace President.Grid
{
    public class BuildingInfoController : BuildingHandler
    {
        [Serializable]
        public class Params
        {
            [SerializeField] public BuildingInfo buildingInfo;
        }

        private PrefabHolder<BuildingInfo> m_buildingInfoInstance;

        private void Awake()
        {
            m_buildingInfoInstance = new PrefabHolder<BuildingInfo>(
                parameters.buildingInfoController.buildingInfo,
                InitBuildingInfoView
            );
        }

        private void InitBuildingInfoView(BuildingInfo buildingInfoView)
        {
            var vm         = new BuildingInfoViewModel(building, building.buildingModel.user.GetValue(Session.current));
            vm.OnAsset          += OnAssetButton;
            vm.OnProduce        += OnProduceButton;
            vm.OnRelease        += OnReleaseButton;
            vm.OnReleaseUseItem += OnReleaseUseItemButton;
            vm.OnDamageUseItem  += OnDamageUseItemButton;
            vm.OnFriendRelease  += OnFriendReleaseButton;

            buildingInfoView.SetBuildingInfo(building, vm);
            // The panel is parented to the game UI root rather than the building's balloon root.
            buildingInfoView.transform.parent = GameUI.Instance.transform;
        }

        /// <summary>
        /// False when the building or its model is missing, construction is incomplete, resources
        /// fall short, a happening effect is active or the building is restoring from broken.
        /// </summary>
        private bool isReadyForProduceOrCollect
        {
            get
            {
                if (building == null) return false;

                var bm = building.buildingModel;
                
                if (bm == null) return false;
                if (!bm.completed) return false;
                if (!bm.hasEnoughResource) return false;
                if (bm.hasHappeningEffect) return false;
                if (bm.IsBrokenRestore()) return false;

                return true;
            }
        }

        public void SelectBuilding(bool actived)
        {
            if (actived)
            {
                m_buildingInfoInstance.SetActive(true);
            }
            else
            {
                m_buildingInfoInstance.SetActive(false);
            }
        }

        private void OnAssetButton()
        {
            SingletonBehaviour<Main>.Instance.State<Main>().Enter<ProductDepotState>();
        }

        private void OnProduceButton()
        {
            GameUI.Instance.ShowProducePanel();
        }

        private void OnReleaseButton()
        {
            // Without any needed item the button does nothing. With one, the release dialog is
            // priced at that item's price.
            var deleteItemDef = building.model.def.needItems.FirstOrDefault();
            if (deleteItemDef == null)
            {
                return;
            }
            GameUI.Instance.ShowReleaseBuildingWithGold(building, deleteItemDef.item.price);
        }

        private void OnReleaseUseItemButton()
        {
            var deleteItemDef = building.model.def.needItems.FirstOrDefault();
            if (deleteItemDef == null)
            {
                return;
            }

            // For example, when 3 are needed and 1 is held, the confirm dialog prices all 3 items,
            // not just the 2 missing.
            if (facade.currentUser.items.GetCount(deleteItemDef.item) < deleteItemDef.count)
            {
                var items = new List<ItemModel>();
                items.Add(new ItemModel(deleteItemDef.item.Reference, deleteItemDef.count));
                var vm = new UseGoldForItemViewModel(items);
                var confirm = GameUI.Instance.ShowUsedGoldForItemConfirm(vm);
                confirm.OnOk += () =>
                {
                    // Payability is checked when OK is pressed, not when the dialog opens.
                    if (facade.currentUser.IsPayable(items.GetGoldPrice()))
                    {
                        // The gold price is truncated to int when passed on.
                        building.ReleaseWithGold((int)items.GetGoldPrice().gold);
                    }
                    else
                    {
                        GameUI.Instance.ShowInsufficient(PayableResult.InsufficientGold);
                    }
                };
            }
            else
            {
                building.Release();
            }
        }

        private void OnDamageUseItemButton()
        {
            var deleteItemDef = building.model.def.needItems.FirstOrDefault();
            if (deleteItemDef == null)
            {
                return;
            }

            if (facade.currentUser.items.GetCount(deleteItemDef.item) < deleteItemDef.count)
            {
                // Unlike the release path, the dialog gets the items that GetInsufficientPrice
                // returns for a price built from the full required count.
                var p = facade.currentUser.GetInsufficientPrice(new PriceModel(0, 0, 0, new List<ItemModel>() { new ItemModel(deleteItemDef.item.Reference, deleteItemDef.count) }));
                var vm = new UseGoldForItemViewModel(p.items);
                var confirm = GameUI.Instance.ShowUsedGoldForItemConfirm(vm);
                confirm.OnOk += () =>
                {
                    var price = p.items.GetGoldPrice();
                    if (facade.currentUser.IsPayable(price))
                    {
                        building.DamageToObstacle((int)price.gold);
                    }
                    else
                    {
                        GameUI.Instance.ShowInsufficient(PayableResult.InsufficientGold);
                    }
                };
            }
            else
            {
                // Holding enough items damages the obstacle with zero gold.
                building.DamageToObstacle(0);
            }
        }

        private void OnFriendReleaseButton()
        {
            logger.Error("TODO フレンドに頼む機能", 0);
        }

        private void OnDestroy()
        {
            // Hides the panel only when it is showing; OnReleaseImpl reuses this method.
            if (m_buildingInfoInstance.isActive)
            {
                m_buildingInfoInstance.SetActive(false);
            }
        }

        protected override void OnReleaseImpl()
        {
            OnDestroy();
        }
    }
}
