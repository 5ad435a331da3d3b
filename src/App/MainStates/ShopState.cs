/*
 * Runs the store screen. EnterImpl shows the build panel, wires its events, and picks the first
 * content set up before entry, checked in this order: a store, a building, a category, closing at
 * once, or the gold view. Purchases go from OnRequestBuy through gold confirmations into
 * ProcessBuyable, which starts grid placement for buildings (finished in OnCompletePlot) or moves
 * to direction choice for land. Items that cannot be bought go to ProcessNotBuyable for alerts or
 * shortfall offers. Gacha requests check gold and may ask for confirmation before entering
 * GachaState. Hiding the panel ends the state once it is no longer paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Models.WebPage;
using President.ViewModels;
using President.Views;
using UnityEngine;
using Object = System.Object;
using Assets.President.ViewModels;
using Assets.Game.Scripts.System.UI;

namespace President.App.MainStates
{
	public class ShopState : PlayingState
	{
		PanelBuild m_panel;
		Def<Models.Defs.BuildingDef>.Ref m_building;
		Def<Models.Defs.StoreCategoryGroupDef>.Ref m_category;
		IStoreDef m_store;
		bool m_hide;
		bool m_gold;
		/// <summary>
		/// Price kept by ProcessBuyable and passed to Build when placement completes.
		/// </summary>
		PriceModel m_extraPrice;
		/// <summary>
		/// True while roulette music is pushed; it keeps exactly one Pop for each Push.
		/// </summary>
		bool m_soundPushed;
		public ShopState()
		{
		}

		public void Setup(Models.Defs.BuildingDef building)
		{
			m_building = building.Reference;
		}

		public void Setup(IStoreDef store)
		{
			m_store = store;
		}

		public void Setup(Models.Defs.StoreCategoryGroupDef category)
		{
			m_category = category.Reference;
		}

		/// <summary>
		/// Takes effect only when no store, building or category was set up.
		/// </summary>
		public void SetupClosePanel(bool hide)
		{
			m_hide = hide;
		}

		public void SetupViewGold(bool gold)
		{
			m_gold = gold;
		}

		protected override void EnterImpl()
		{
			m_basePanel = m_panel = GameUI.Instance.ShowBuild();

			panels.Manage(m_panel);

			m_panel.OnSelect += OnRequestBuy;
			m_panel.OnSelectGacha += OnRequestGacha;
			m_panel.OnGachaResetLoading += OnResetLoading;
			m_panel.OnEndGachaResetLoading += OnEndResetLoading;
			m_panel.OnGoldTos += OnGoldTos;
			m_panel.OnTerm += OnTerm;
			m_panel.OnComTrans += OnComTrans;
			m_panel.OnPayment += OnPayment;
			m_panel.OnChangeCategory += OnChange;
			m_panel.OnShowNews += OnShowNews;
		       
			// Content is chosen in a PanelShowing handler so that it is applied when the panel
			// shows; the hide branch closes the panel directly.
			if (m_store != null)
			{
				m_panel.PanelShowing += () => m_panel.ShowBuilding(m_store);
			}
			else if (m_building != null)
			{
				m_panel.PanelShowing += () => m_panel.ShowBuilding(m_building.Value);
			}
			else if(m_category != null)
			{
				m_panel.PanelShowing += () => {
					// Event categories use DontWaitShowCategory; every other category uses
					// ShowBuilding.
					if(m_category.Value.type == Models.Defs.CategoryType.EVENT)
					{
						m_panel.DontWaitShowCategory(m_category.Value);
					} else {
						m_panel.ShowBuilding(m_category.Value);
					}
				};
			}
			else if (m_hide)
			{
				m_panel.ClosePanel();
			}
			else if (m_gold)
			{
				m_panel.PanelShowing += () => m_panel.ShowGold(false);
			}
			// Every entry path registers OnFinish, so hiding the panel always leads toward
			// InGameState.
			m_panel.PanelHided += OnFinish;
		}

		protected override void LeaveImpl()
		{
			m_panel.OnSelect -= OnRequestBuy;
			m_panel.OnSelectGacha -= OnRequestGacha;
			m_panel.OnGachaResetLoading -= OnResetLoading;
			m_panel.OnEndGachaResetLoading -= OnEndResetLoading;
			m_panel.OnGoldTos -= OnGoldTos;
			m_panel.OnTerm -= OnTerm;
			m_panel.OnComTrans -= OnComTrans;
			m_panel.OnPayment -= OnPayment;
			m_panel.OnChangeCategory -= OnChange;
			m_panel.OnShowNews -= OnShowNews;

			// Leaving while the roulette music is pushed restores the previous sound state and
			// stops the looping effect.
			if (m_soundPushed)
			{
				SoundManager.I.Pop ();
				SoundManager.I.StopSE("014_e_hanabi", 0f);
				m_soundPushed = false;
			}
		}

		void OnGoldTos(){
			ShowWebView (new GoldTOS ());
		}
		void OnComTrans(){
			ShowWebView (new CommercialTransactions ());
		}
		void OnPayment(){
			ShowWebView (new FundSettlement ());
		}
		void OnTerm(){
			ShowWebView (new TermsOfService ());
		}

		void OnShowNews(string url){
			ShowWebView(new News(url));
		}

		/// <summary>
		/// Closing the web page re-enters ShopState.
		/// </summary>
		void ShowWebView(IWebPage page){
			Enter<President.App.MainStates.SetUpStates.WebViewState> ((state) => {
				state.Initialize(page, () => {
					Enter<ShopState>();
				});
			});
		}
			
		/// <summary>
		/// Music is pushed only for the gacha category group while gacha is unlocked, and selecting
		/// it again does not push twice. Any other category pops the music if it was pushed.
		/// </summary>
		void OnChange(Models.Defs.StoreCategoryGroupDef category){
			if (category.id == Models.Defs.ConstantsDef.Instance.gachaCategoryGroupId && !m_panel.isGachaLocked) {
				if (m_soundPushed)
					return;
				SoundManager.I.Push ();
				SoundManager.Instance.PlayBGM("cty_bgm_Roulette_loop", 1f);
				SoundManager.Instance.PlaySE("014_e_hanabi", 1f, 1f, true);
				m_soundPushed = true;
			} else {
				if (m_soundPushed) {
					SoundManager.I.Pop ();
					SoundManager.I.StopSE("014_e_hanabi", 0f);
					m_soundPushed = false;
				}
			}
				
		}
	
		/// <summary>
		/// Paired with OnEndResetLoading, which unlocks m_basePanel; that is the same object as
		/// m_panel.
		/// </summary>
		void OnResetLoading() {
			Debug.Log("Reset loading");
			lockerControllers.Lock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
			m_panel.Lock ();
		}

		void OnEndResetLoading() {
			Debug.Log("Reset loading finished");
			lockerControllers.Unlock(SingletonBehaviour<Fade>.Instance.VisibleConnectingLock);
			m_basePanel.Unlock ();
		}

		void OnRequestGacha() { 
			// コインがないとき
			var m = m_panel.selectedGacha;
			// For example, a cost of 100 with 80 gold shows the gold shortage and stops.
			if (m.cost > facade.currentUser.gold) {
				ShowInsufficient (PayableResult.InsufficientGold);
				return;
			}

			// When needGold is above zero, the gacha starts only after the confirmation's OK;
			// otherwise it starts directly. Both paths fade out and turn off quick animation
			// first.
			if (m.model.needGold > 0) {
				// メッセージ OK,キャンセル
				var add = string.Format (GameString.GetString (Message.Common_msg.CHECK_ROULETTE), m.model.needGold).AddPlural(m.model.needGold);

				GameUI.Instance.ShowConfirmPanel (add, () => {

					// 表示をFadeOutに違和感があるので早いめにFadeOut
					SingletonBehaviour<Fade>.Instance.Out();
					GachaManager.enableQuickAnim = false;
					// ガチャ実行
					Enter<GachaState>((state) => { 
						state.Model = m.model; 
						state.GachaList = m;
					});
				}, null);
				return;
			}

			SingletonBehaviour<Fade>.Instance.Out();
			GachaManager.enableQuickAnim = false;
			// ガチャ実行
			Enter<GachaState>((state) => { 
				state.Model = m.model; 
				state.GachaList = m;
			});
		}

		void OnRequestBuy() {
			// 購入処理に進む前にボタン活性状況をチェック
			var vm = m_panel.selectedItem;
			if(vm.isBuyable)
			{
				if (vm.isGoldCost)
				{
					// In a multi session every gold purchase goes through ConfirmGoldPanel. The
					// store panel stays locked until that confirmation hides, whether or not OK
					// was pressed.
					if(facade.session.isMulti)
					{
						m_panel.Lock();
						SingletonBehaviour<PanelManager>.Instance.Show<ConfirmGoldPanel>("ConfirmGoldPanel", (p) => 
						{
							var add = string.Format (GameString.GetString (Message.Common_msg.CONFIRM_PVP_BUY_GOLD), vm.cost);

							p.message = add;
							p.goldCost = vm.cost;
							p.currentGold = currentUser.gold;
							p.OnOk += () => 
							{
							    ProcessBuyable(vm.price, vm);
							};
							p.PanelHided += () =>
							{
								m_panel.Unlock();
							};
						});
						return;
					}
						
					// Outside a multi session, only building items get the gold confirmation; the
					// store panel is unlocked on both OK and cancel.
					var item = vm.item as IBuildingStoreItem;
					if(item != null)
					{
						m_panel.Lock();

						gameUI.ShowConfirmPanel(GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_GOLD), () => 
						{
						    ProcessBuyable(vm.price, vm);
						    m_panel.Unlock ();
						}, () => m_panel.Unlock ());
					}
				}
				else
				{
					ProcessBuyable(vm.price, vm);
				}
			}
			else
			{
				ProcessNotBuyable(vm);
			}
		}

		/// <summary>
		/// Stores the selection for OnCompletePlot. The store panel is hidden in every case,
		/// including items that are neither building nor land.
		/// </summary>
		void ProcessBuyable (PriceModel price, StoreItemViewModel vm)
		{
			m_extraPrice = price;
			// building
			if(vm.item is IBuildingStoreItem)
			{
				m_selectedItem = vm;
				facade.PrepareStartPlot(vm.item as IBuildingStoreItem, OnCompletePlot);
			}
			// Land
			else if (vm.item is Models.Defs.StoreLandDef)
			{
				CheckExtendTutorial(delegate
				{
					Enter<SingleChooseExtendDirectionState>((s) =>
					{
						s.cost = vm.cost;
					});
				});
			}

			panels.Hide(m_panel);
		}

		void ShowInsufficient(PayableResult result)
		{
			var vm = new InsufficientViewModel(result);

			// The lambdas capture this variable but run only after it is assigned below.
			// Forwarding with a coin or item shortage just hides the panel; a gold shortage also
			// opens cash exchange.
			PanelInsufficient panel = null;
			vm.OnForward += () => 
			{
				if (result == PayableResult.InsufficientCoin || result == PayableResult.InsufficientItem)
				{
					panels.Hide(panel);
				}
				else
				{
					panels.Hide(panel);
					m_panel.ShowExchangeCash();
				}
			};

			vm.OnBack += () => 
			{
				panels.Hide(panel);
			};
			panel = SingletonBehaviour<PanelManager>.Instance.Show<PanelInsufficient>("InsufficientPanel", vm);

			var key = Message.Common_msg.CONFIRM_GOLD;
			if(result == PayableResult.InsufficientCoin ) 
			{
				key = Message.Common_msg.CONFIRM_COIN;
			}
			else if (result == PayableResult.InsufficientItem ) 
			{
				key = Message.Common_msg.CONFIRM_ITEM;
			}

			panel.title.SetText (GameString.GetString(key));
			panel.SetButton(result);

			panels.Manage(panel);
		}

		/// <summary>
		/// The limit alert is independent of the rest; after it, only one branch runs: buying
		/// period first, then lock state, then payment result.
		/// </summary>
		void ProcessNotBuyable(StoreItemViewModel vm)
		{
			var result = vm.payableResult;

			if (vm.IsLimitedByBuyableCountAndLevel)
			{
				AlertLog.I.AddMessage (GameString.GetString (Message.Common_msg.BUILDING_LIMIT_ALERT));
			}

			if (!vm.isInBuyingPeriod)
			{
				AlertLog.I.AddMessage (GameString.GetString (Message.Common_msg.BUILD_ERROR_FAILED_BY_OUT_OF_BUYING_PERIOD));
			}
			else if (vm.locked)
			{
				if (vm is LandStoreItemViewModel)
				{
					AlertLog.I.AddMessage (GameString.GetString (Message.Common_msg.BUILD_LIMITED));
				}
				else if (vm is EventStoreItemViewModel)
				{
					AlertLog.I.AddMessage(vm.unlockCondition.StripTagsRegex());
				}
				else
				{
					AlertLog.I.AddMessage (vm.insufficientVipLevel ? GameString.GetString (Message.Common_msg.BUILD_ERROR_FAILED_BY_INSUFFICIENT_VIP_LEVEL) : GameString.GetString (Message.Common_msg.BUILD_ERROR_FAILED_BY_POPULATION));
				}
			}
			else if (result == PayableResult.InsufficientGold || result == PayableResult.InsufficientCoin)
			{
				ShowInsufficient(result);
			}
			else if(result == PayableResult.InsufficientBattlePoint)
			{
				AlertLog.I.AddMessage (GameString.GetString (Message.Common_msg.BUILD_ERROR_FAILED_BY_BATTLE_POINT));
			}
			else if(result == PayableResult.InsufficientItem)
			{
				// Pseudo sessions only get the shortage panel, not the offer to buy the missing
				// items.
				if (Session.current.isPseudo)
				{
					ShowInsufficient(result);
					return;
				}
				// 足りない物を購入しますか！？
				var insufficients = vm.price;
				var low = facade.currentUser.GetInsufficientPrice(vm.price).items;
				var pm = new PriceModel(0, 0, 0, low);
				// finalPrice is the item price with the missing items subtracted; whatever the buy
				// panel returns is added back before buying.
				PriceModel finalPrice = insufficients.Sub(pm);

				this.ShowBuyItemPanel (low, (modify) => 
				{
					ProcessBuyable(finalPrice.Add(modify), vm);
				});
			}
			else
			{
				AlertLog.I.AddMessage (GameString.GetString (Message.Common_msg.BUILD_ERROR_FAILED_BY_BUYABLE_LIMIT));
			}
		}

		StoreItemViewModel m_selectedItem;
		/// <summary>
		/// Only StoreBuildingDef items are built. The last Build argument is true when the BUY_FREE
		/// feature flag is off. Cancelling returns the grid to normal mode.
		/// </summary>
		void OnCompletePlot(Vector2 pos, bool rotated, bool canceled)
		{
			// 配置先が返されて来るはずだ。
			if (!canceled)
			{
				var item = m_selectedItem.item;
				// 建物
				if (item is Models.Defs.StoreBuildingDef)
				{
					// フリー機能付きの場合、フリー処理が終わるまではロック
					var hasFeature = !SingletonBehaviour<Grid.GridFacade>.Instance.features[FeatureType.BUY_FREE];
					currentUser.Build(m_extraPrice, item as Models.Defs.StoreBuildingDef, (int)pos.x, (int)pos.y, rotated, hasFeature);
				}
			}
			else
			{
				facade.StartNormal();
			}
		}


        public void OnFinish() {
			if (isActiveState) 
			{
				// The coroutine waits out any pause, then enters the game only if the state is
				// still active.
				StartCoroutine(RequestFinish());
			}
		}
		
		IEnumerator RequestFinish() 
		{
			while (paused) 
			{
				yield return 0;
			}
			if (isActiveState) 
			{
				Enter<InGameState>();
			}
		}

		public override void OnBack()
		{
			// Back is ignored while paused.
			if (paused)
			{
				return;
			}
			if (isActiveState 
				&& !ViewPanelsHide())
			{
				Enter<InGameState>();
			}
		}

		/// <summary>
		/// If the extend tutorial exists and is unfinished, StartTutorialState is entered first.
		/// The session is marked dirty and the callback runs in every case, so the callback's
		/// transition comes after the tutorial's.
		/// </summary>
		void CheckExtendTutorial(Action callback)
		{
			var scene = Models.Defs.SceneDef.Get("TUTORIAL_EXTEND_INSTRUCTION");
			if (scene != null && !scene.IsFinish(currentUser))
			{
				Enter<StartTutorialState>((x) => x.Setup(scene));
			}

			Session.current.SetDirty();
            
			callback();
		}
	}
}
