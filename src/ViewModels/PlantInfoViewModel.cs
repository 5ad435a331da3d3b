/*
 * Drives a building's production panel. The constructor builds the product list once: one entry
 * per item the building can produce now, each wired to hover, start and info callbacks, plus at
 * most one locked entry for the next item a later level or rank would add. Other properties read
 * the building model live to report the current product's progress and the queue. The start
 * handler checks the queue limit and the user's funds, then starts production either directly or
 * after missing items are bought with gold.
 */
using System.Collections.Generic;
using System.Linq;
using President.App.MainStates;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Views;
using UnityEngine;

namespace President.ViewModels
{
    class PlantInfoViewModel : ViewModel
    {
        private Building m_build;

        public List<ProductItemViewModel> m_products = new List<ProductItemViewModel>();
        private ProductItemViewModel m_selectedItem;

        public PlantInfoViewModel(Building b)
        {
            m_build = b;

            UpdateProcessingProducts();
        }

        private void UpdateProcessingProducts()
        {
            var buildingModel = m_build.buildingModel;

            m_products = new List<ProductItemViewModel>();

            var productItemDefs = BuildingProductItemExtension.GetProductItems(buildingModel).ToList();
            // Each lambda captures its own prod, so the callbacks act on the entry they were
            // attached to.
            foreach (var productItemVM in productItemDefs.Select(def => new ProductItemViewModel(def, null)))
            {
                var prod = productItemVM;
                productItemVM.onStartProcessing = () => this.OnStartProcessing(prod);

                productItemVM.onHoverInProcessing = () => OnHoverProcessing(prod, true);

                productItemVM.onHoverOutProcessing = () => OnHoverProcessing(prod, false);

                productItemVM.onInfo = () => OnInfo(prod);

                m_products.Add(productItemVM);
            }

            // Walks the chain of following parameter definitions until one offers an item not in
            // the current list. That item is added once and the loop stops; levels with nothing
            // new are skipped.
            for (
                var nextParamDef = BUildingParameterDefExtensions.GetNextParameter(buildingModel.buildingParam);
                nextParamDef != null;
                nextParamDef = BUildingParameterDefExtensions.GetNextParameter(nextParamDef))
            {
                var nextParamProdItemDefs = BuildingProductItemExtension.GetProductItems(nextParamDef);
                var prodItemDef = nextParamProdItemDefs
                    .FirstOrDefault(d => productItemDefs.All(p => p.item.id != d.item.id));

                if (prodItemDef == null)
                {
                    continue;
                }

                // A different building id in the next parameter means a rank-up and gets the
                // rank-up text; otherwise the label shows the level that unlocks the item.
                var isRankup = (buildingModel.buildingId != nextParamDef.building.id);
                var rankupLevelText = isRankup
                    ? GameString.GetString(Message.Common_msg.RANK_UP)
                    : string.Format(GameString.GetString(Message.Common_msg.BUILDING_INFO_UNLOCKLEVEL),
                        nextParamDef.level);

                // The locked entry gets none of the callbacks wired above.
                m_products.Add(new ProductItemViewModel(prodItemDef, rankupLevelText));
                break;
            }
        }
        public string buildingName
        {
            get
            {
                return m_build.buildingModel.name;
            }
        }
        /// <summary>
        /// Duration of the first queued item in whole seconds, or 0 when nothing is queued.
        /// </summary>
        public int maxProd
        {
            get
            {
                var productItem = m_build.buildingModel.productItem;
                if (productItem == null || productItem.GetItemNum() == 0)
                {
                    return 0;
                }
                return (int)productItem.GetItem(0).time.TotalSeconds;
            }
        }

        /// <summary>
        /// Time elapsed since the queue's start time, multiplied by the building's production
        /// speed; a start 60 seconds ago at speed 2 gives 120.
        /// </summary>
        public int curProd
        {
            get
            {
                var productItem = m_build.buildingModel.productItem;
                if (productItem == null || productItem.GetItemNum() == 0)
                {
                    return 0;
                }
                return (int)(TimeProvider.time - productItem.GetStartedAt(m_build.buildingModel)).Mul(m_build.buildingModel.speedForProduce).TotalSeconds;
            }
        }

        /// <summary>
        /// Remaining seconds are maxProd minus curProd; for example, 300 and 120 leave 180 seconds
        /// for the formatter.
        /// </summary>
        public string prodDesc
        {
            get
            {
                var productItem = m_build.buildingModel.productItem;
                if (productItem == null)
                {
                    return string.Empty;
                }
                //残りのprod時間を算出～string
                return string.Format(GameString.GetString(Message.Common_msg.BUILDING_INFO_PRODUCT_FORMAT), TimeFormatter.FormatTimeSpanForBuildingCategoryInfo(System.TimeSpan.FromSeconds((double)(maxProd - curProd))));
            }
        }
        public List<ProductItemViewModel> products
        {
            get
            {
                return m_products;
            }
        }

        public int productCount
        {
            get
            {
                return products.Count;
            }
        }

        /// <summary>
        /// Yields a new view model for each slot counted by GetProductItemNum and passes a null
        /// definition when there is no queue; nothing is cached between enumerations.
        /// </summary>
        public IEnumerable<ProductItemViewModel> processingProducts
        {
            get
            {
                var buildingModel = m_build.buildingModel;
                var productsNum = buildingModel.GetProductItemNum();
                for (int i = 0; i < productsNum; i++)
                {
                    yield return new ProductItemViewModel(buildingModel.productItem != null ? buildingModel.productItem.GetItem(i) : null, null);
                }
            }
        }
		/// <summary>
		/// True only when a queue exists and the building's product item count equals the queue's
		/// item count; hover and start both treat this as the limit.
		/// </summary>
		private bool FullProcessing
        {
            get
            {
				var buildingModel = m_build.buildingModel;
                return buildingModel.productItem != null && buildingModel.GetProductItemNum() == buildingModel.productItem.GetItemNum();
            }
        }

        protected SpriteRepresentation selectItemIcon
        {
            get
            {
                return m_selectedItem == null ? null : m_selectedItem.iconSprite;
            }
        }
        protected bool itemSelected
        {
            get;
            private set;
        }

        /// <summary>
        /// Decided by the first product only; an empty list gives false.
        /// </summary>
        public bool isGenerateAttacker {
            get {
                var item = m_products.FirstOrDefault ();
                if (item == null)
                    return false;
                return m_products.FirstOrDefault ().isAttacker;
            }
        }

        public string generateButtonText {
            get {
                return GameString.GetString(isGenerateAttacker ? Message.Common_msg.PRODUCT_ATTACKER : Message.Common_msg.PRODUCT_PRODUCT);
            }
        }

        /// <summary>
        /// Hovering in on a building that is not full selects the item and plays a sound. Hovering
        /// out clears the flag but leaves m_selectedItem set, so selectItemIcon still returns the
        /// last hovered item.
        /// </summary>
        private void OnHoverProcessing(ProductItemViewModel model, bool isHover)
        {
            itemSelected = isHover && !FullProcessing;
            if (itemSelected)
            {
                Singleton<SoundManager>.Instance.PlaySE("103_e_compose_set");
                m_selectedItem = model;
            }
            SetDirty();
        }

        private void OnStartProcessing(ProductItemViewModel productItemViewModel)
        {
            // Every start attempt clears the hover selection first, even when it is then rejected.
            itemSelected = false;
            if (FullProcessing)
            {
                Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.PRODUCT_LIMIT));
                return;
            }
            var productItemDef = Def<BuildingProductItemDef>.Get(productItemViewModel.productItemId);
            var user = Session.current.user;
			// The payable result decides the path; any result other than the four handled below
			// falls through without action.
			var result = user.IsPayable (productItemDef);
            if (result == PayableResult.Succeeded)
            {
                Singleton<SoundManager>.Instance.PlaySE(string.IsNullOrEmpty(productItemDef.soundName) ? "032_e_compose_start_2" : productItemDef.soundName);
                user.ProduceStart(m_build.buildingModel, productItemDef);
                SetDirty();

				// During the tutorial, the showing panel is closed once production has started.
				if (President.Tutorial.TutorialController.Instance.processing) {
					PanelManager.Instance.HideShowingPanel (null);
				}

			} else if (result == PayableResult.InsufficientCoin || result == PayableResult.InsufficientGold) {

				GameUI.Instance.ShowInsufficient (result);

			
			} else if (result == PayableResult.InsufficientItem) {

				// finalPrice is the full price minus the part the user lacks. The buy panel prices
				// only the missing items, and its callback starts production paying finalPrice
				// plus that gold amount.
				var price = productItemDef.price;
				var insufficient = Session.current.user.GetInsufficientPrice (price);
				var finalPrice = price.Sub(insufficient);

				var state = SingletonBehaviour<President.App.Main>.Instance.GetCurrentState () as President.App.MainStates.Base;
				SingletonBehaviour<Grid.GridInput>.Instance.Unselect ();

				state.ShowBuyItemPanel(insufficient.items, goldPrice => {
					user.ProduceStartWithGold(finalPrice.Add(goldPrice), m_build.buildingModel, productItemDef);
					SetDirty();
				});
			}
        }

        private void OnInfo(ProductItemViewModel model)
        {
            // The item definition is cast with as, so an item that is not a specialist reaches the
            // info panel as null.
            var def = model.def.item as SpecialistItemDef;
            PanelManager.Instance.Show<BasicPanel>("AttackerInfoPanel", new InfoWindowViewModel.AttackerViewModel(def));
        }

        public void OnProduceButton()
        {
            PanelManager.Instance.Show<BasicPanel>("ProductPanel", this);
        }
    }
}
