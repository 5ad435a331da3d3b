/*
 * Runs a store panel whose menu spinner picks a category group and fills a scrolling tab list with
 * buildings, event items or a gacha, and which can switch to gold-exchange, coin or shield
 * purchase lists. Each list is built by an enumerator kept in m_buildShowEnum, which Update steps
 * within a per-frame budget; Menu and the Show methods clear a list and replace that enumerator.
 * The static menu index and scroll position outlive any one instance, so showing the panel again
 * restores the last category and scroll. m_initExchange, set by ShowGold, ShowCoin and
 * ShowShields, makes the next OnPanelShowing open terms pages itself instead of forwarding them
 * through events. A gold purchase must pass CheckCanPurchase, and m_processing blocks further taps
 * until a native buy result, a closed web view or a refusal clears it.
 */
using UnityEngine;
using Assets.President.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using President;
using President.App.MainStates.SetUpStates;
using President.Binders;
using President.Grid;
using President.Models;
using President.Models.Defs;
using President.Models.WebPage;
using President.Tutorial;
using President.ViewModels;
using President.Views;
using President.Tweening;
using TimeProvider = President.TimeProvider;

[UnselectGrid]
[HideOthers]
public class PanelBuild : Panel
{
	/// <summary>
	/// Slot widths passed to the scroller for each tab kind; coin, shield and purchase tabs also
	/// use BuildingTabWidth.
	/// </summary>
	public float BuildingTabWidth = 170.0f;
	public float EventTabWidth = 420.0f;
	public float TrainingTabWidth = 360.0f;

  /// <summary>
  /// Offsets paired with the widths above when a tab is added to a scroller.
  /// </summary>
  public Vector3 BuildingTabOffset = new Vector3(40, 0, 0);
	public Vector3 EventTabOffset = new Vector3(-85, 0, 0);
	public Vector3 TrainingTabOffset = new Vector3(-85, 0, 0);

	public GameObject BuildingMenu;
	public GameObject BuildingContext;
	public Scroller BuildingList;

	public GameObject ExchangeContext;
	public Scroller ExchangeList;

	public GameObject CoinContext;
	public Scroller CoinList;

	public GameObject ShieldContext;
	public Scroller ShieldList;

    /// <summary>
    /// Prefabs loaded from Resources the first time they are needed and reused after that; the `!`
    /// checks rely on Unity's overloaded null test.
    /// </summary>
    GameObject m_buildingTab;
    GameObject m_trainingTab;
    GameObject m_goldCostBuildingTab;
    GameObject m_coinTab;
	GameObject m_shieldTab;
    GameObject m_chargeTab;
    
    /// <summary>
    /// Played on the holder child of each building or training tab right after the tab is added.
    /// </summary>
    public UIAnimationParameter Animation;
    public Action OnGachaResetLoading;
    public Action OnEndGachaResetLoading;

    StoreViewModel m_model;
    IStoreDef m_highlightBuilding;

	/// <summary>
	/// The list build in progress. Update advances it and sets it to null when it ends; assigning a
	/// new one drops the old one mid-way.
	/// </summary>
	System.Collections.IEnumerator m_buildShowEnum;
	/// <summary>
	/// Set only by ShowGold, ShowCoin and ShowShields and never cleared here, so it picks purchase
	/// mode for every later OnPanelShowing and OnPanelHided of this instance.
	/// </summary>
	bool m_initExchange;

    public event Action OnSelect;
    public event Action OnSelectGacha;
    public event Action OnGoldTos;
    public event Action OnTerm;
    public event Action OnComTrans;
    public event Action OnPayment;
    public event Action<StoreCategoryGroupDef> OnChangeCategory;
    public event Action<string> OnShowNews;

	/// <summary>
	/// -1 in the purchase lists, 0 when the current category shows nothing yet (read by
	/// isCategoryClosed), otherwise the count of items within the level range, or 1 for gacha and
	/// event menus.
	/// </summary>
	int m_itemNum = -1;
    /// <summary>
    /// People value of the nearest level that unlocks more items, exposed as categoryOpenExp.
    /// </summary>
    int m_itemOpenExp = 1000;
    Panels m_panels = new Panels();

	/// <summary>
	/// Static, so every PanelBuild shares them, and they survive hides and new instances.
	/// </summary>
	static int s_menuIndex = 0;
	static float s_scroll = 0.0f;
	static float s_scrollSize = 0.0f;

	/// <summary>
	/// Taken from the first PeopleCondition of the roulette tutorial scene; stays 0 if the scene or
	/// the condition is missing.
	/// </summary>
	int m_gachaLockPeople;
	SceneDef m_gachaLockScene;

    public bool isGachaLocked
	{
		get
		{
			// True only when the scene was found, the user hasn't finished it, it isn't the
			// running tutorial scene and the gacha feature is available; BuildShowGacha then shows
			// a closed category.
			return
				m_gachaLockScene != null &&
                !m_gachaLockScene.IsFinish(GridFacade.Instance.currentUser) &&
				!TutorialController.Instance.IsCurrentScene(m_gachaLockScene) &&
				GridFacade.Instance.features[FeatureType.OPEN_GACHA].isAvailable;
		}
	}

    public bool isExtendAreaLocked
    {
        get
        {
            // In team multiplayer userLevel is the team's level, so this lock follows the team
            // rather than the user.
            return userLevel < ConstantsDef.Instance.openExtendAreaLevel;
        }
    }

	protected void Awake()
	{
		// Collected once here; GetComponentsInChildren skips objects that are inactive now, and
		// tabs added later aren't in the array.
		m_selfColliders = GetComponentsInChildren<BoxCollider>();

		BuildingList.OnStartScroll += OnStartScroll;
		BuildingList.OnEndScroll += OnEndScroll;

		NativeReceiver.Instance.OnBuyItem += OnBuyItem;
		NativeReceiver.Instance.OnFailedToBuyItem += OnFailedToBuyItem;

		if (m_gachaLockScene != null) {
			return;
		}
		// A missing scene leaves m_gachaLockScene null, which keeps isGachaLocked false.
		m_gachaLockScene = Def<SceneDef>.GetAll().FirstOrDefault(x => x.name == "TUTORIAL_ROULETTE_INSTRUCTION");
		if (m_gachaLockScene == null) {
			return;
		}
		var condition = m_gachaLockScene.conditions.OfType<PeopleCondition>().FirstOrDefault();
		if (condition == null) {
			return;
		}
		m_gachaLockPeople = condition.value;
	}

	protected void OnDestroy()
	{
		// Only the NativeReceiver handlers are removed here; the scroll handlers belong to
		// BuildingList, which is a child of this panel.
		NativeReceiver.Instance.OnBuyItem -= OnBuyItem;
		NativeReceiver.Instance.OnFailedToBuyItem -= OnFailedToBuyItem;
	}

	void OnStartScroll()
	{
		// Stopping the running tween keeps the squash and the restore from writing scales in the
		// same frame.
		if (m_scrollAnimation != null) {
			m_scrollAnimation.Stop();
		}
		m_scrollAnimation = this.Tween01()
			.Duration(0.5f)
			.OnUpdate(x => {
				// Squashes every visible tab to 0.8 in x over 0.5 s; at x = 0.5 the scale is (0.9,
				// 1, 1). Vector3.Lerp clamps t, so a curve value above 1 holds at 0.8.
				var scale = Vector3.Lerp(Vector3.one, new Vector3(0.8f, 1.0f, 1.0f), x);
				foreach (var gameObject in BuildingList.GetObjects()) {
					gameObject.transform.UpdateLocalScale(scale);
				}
			})
			.Curve(Methods.easeOutBack)
			.Invoke();
	}

	void OnEndScroll()
	{
		if (m_scrollAnimation != null) {
			m_scrollAnimation.Stop();
		}
		m_scrollAnimation = this.Tween01()
			.Duration(0.7f)
			.OnUpdate(x => {
				// The reverse of OnStartScroll over 0.7 s: scale goes from (0.8, 1, 1) back to
				// one.
				var scale = Vector3.Lerp(new Vector3(0.8f, 1.0f, 1.0f), Vector3.one, x);
				foreach (var gameObject in BuildingList.GetObjects()) {
					gameObject.transform.UpdateLocalScale(scale);
				}
			})
			.Curve(Methods.easeOutBack)
			.Invoke();
	}

	protected override void Discard()
	{
		BuildingList.Discard();
		BuildingMenu.GetComponent<SpinnerBinder>().Discard();
	}

	protected override void OnPanelShowing()
	{
		// A negative saved index is reset to 0, and the scroll is forgotten whenever the first
		// menu is shown.
		if (s_menuIndex <= 0)
		{
			s_menuIndex = 0;
			s_scroll = 0.0f;
		}
		// Dropping the cached gacha list makes BuildShowGacha fetch it again on every show.
		m_gachaList = null;
		if (m_initExchange)
		{
			// Purchase mode. The wallet model is bound first and then replaced by the store model
			// on the same BindingContext.
			var walletvm = new WalletViewModel(GridFacade.Instance.currentUser);
			GetComponent<BindingContext>().SetViewModel(walletvm);
			// Reads whether ShowGold, which activates ExchangeContext, opened the panel rather
			// than ShowCoin or ShowShields.
			var is_show_vip_bonuses = this.ExchangeContext.activeSelf;
			m_model = new StoreViewModel(GridFacade.Instance.currentUser, this)
			{
				isShowTerms = true,
				isShowVipBonuses = is_show_vip_bonuses
			};
			GetComponent<BindingContext>().SetViewModel(m_model);
			m_model.OnGoldTos += () =>
			{
				ShowWebView(new GoldTOS());
			};
			m_model.OnComTrans += () =>
			{
				ShowWebView(new CommercialTransactions());
			};
			m_model.OnPayment += () =>
			{
				ShowWebView(new FundSettlement());
			};

			// In purchase mode the panel shows the terms pages itself; OnPanelHided removes this
			// handler using the same flag.
			NativeReceiver.Instance.OnOpenTerm += OpenTerm;
		}
		else 
		{
			// Building mode: restores the saved menu, forwards terms and payment requests to
			// subscribers, and starts building the saved category.
			BuildingMenu.GetComponent<Spinner>().ScrollTo(s_menuIndex, true);

			m_model = new StoreViewModel(GridFacade.Instance.currentUser, this);
			m_model.OnGoldTos = () =>
			{
				OnGoldTos.SafeInvoke();
			};
			m_model.OnComTrans = () =>
			{
				OnComTrans.SafeInvoke();
			};
			m_model.OnPayment = () =>
			{
				OnPayment.SafeInvoke();
			};
			NativeReceiver.Instance.OnOpenTerm += InvokeOpenTerm;

			// A saved scroll of exactly 0 keeps the scroller's default position.
			if (Math.Abs(s_scroll) > 0.0f)
			{
				BuildingList.SetDefaultPos(s_scroll, s_scrollSize);
			}
			GetComponent<BindingContext>().SetViewModel(m_model);
			// Clears any highlight left by ShowBuilding, so a normal open highlights no tab.
			m_highlightBuilding = null;
			BuildShow(null);
		}
		base.OnPanelShowing();
	}

	public void OpenTerm()
	{
		ShowWebView(new TermsOfService());
	}

	public void InvokeOpenTerm()
	{
		OnTerm.SafeInvoke();
	}

	void ShowWebView(IWebPage page)
	{
		var vm = new WebViewViewModel(page.title);
		// The close handler reads m_panelWebView when it runs, so it hides whichever web view is
		// stored at that moment.
		vm.OnRequestClose += () => m_panelWebView.Hide();
		m_panelWebView = PanelManager.Instance.Show<PanelWebView>(page.panelPrefab, vm);
		// The page is set up only after the panel has finished showing.
		m_panelWebView.PanelShowed += () => WebViewState.WebViewSetUp(m_panelWebView, page, msg => { });
		m_panelWebView.PanelHided += () =>
		{
			m_panelWebView.DestroyWebView();
			// Closing a web view also clears m_processing, which re-enables purchase taps.
			m_processing = false;
		};
	}

	protected override void OnPanelHided(bool temporary)
	{
		// Saved before hiding so the next OnPanelShowing can restore the scroll through
		// SetDefaultPos.
		s_scroll = BuildingList.ScrollPosition.x;
		s_scrollSize = BuildingList.ScrollSize;
		
		// Removes the handler that OnPanelShowing added, chosen by the same flag.
		if (m_initExchange)
		{
			NativeReceiver.Instance.OnOpenTerm -= OpenTerm;
		}
		else
		{
			NativeReceiver.Instance.OnOpenTerm -= InvokeOpenTerm;
		}

		base.OnPanelHided(temporary);
	}

    protected void Close()
	{
        Debug.Log("Close");
        // Clears the flag that the exchange, coin and shield views set before hiding the panel.
        isDontRebootable = false;

        BuildingList.Freeze();
        Hide();
	}

    protected override void Update()
	{
        // Steps the build enumerator as long as timer.IsValid holds for a 1/60 budget. A `yield
        // return 0` lets the loop build another tab in the same frame, while a ForceYield ends
        // this frame's work so polling loops wait for the next frame.
        var timer = new DispatchingTimer(1.0f / 60.0f, 1);

        while(m_buildShowEnum != null && timer.IsValid)
        {
            if (!m_buildShowEnum.MoveNext())
            {
                m_buildShowEnum = null;
            } else if(m_buildShowEnum.Current is ForceYield)
            {
                break;
            }
        }

		base.Update();
	}

    protected LevelDef userLevel
    {
        get
        {
            UserModel user = GridFacade.Instance.currentUser;
            bool isMulti = Session.current.isTeamMulti;
            // Team multiplayer uses the team's level converted to a LevelDef; otherwise the user's
            // effective level.
            return isMulti ? user.GetTeam().level.ToLevel() : user.effectiveLevel;
        }
    }

    IEnumerator BuildShowExchange(Action callback = null)
	{
        // -1 marks a purchase list, which is neither closed nor counted.
        m_itemNum = -1;

		if(m_model != null)
		{
			m_model.SetDirty();
		}

		// Polls once per frame until the purchase list manager has a result; before that no tab
		// can be built.
		while(President.Singleton<PurchaseListManager>.I.purchaseResult == null)
		{
			yield return new ForceYield();
		}

		foreach( var item in President.Singleton<PurchaseListManager>.I.purchaseResult.items )
		{
			AddPurchaseTab(item);
			yield return 0;
		}

		if(callback != null) callback();
	}
    
    IEnumerator BuildShowCoin(Action callback = null)
    {
        m_itemNum = -1;

        if (m_model != null)
        {
            m_model.SetDirty();
        }

		// When a tutorial is running only the first coin tab is built in tutorial mode; the flag
		// is cleared after the first tab.
		bool enableTutorialButton = TutorialController.Instance.processing;

        foreach (StoreCoinDef coin in Def<StoreCoinDef>.GetAll())
        {
            AddCoinTab(coin, enableTutorialButton);
			enableTutorialButton = false;
            yield return 0;
        }

        if (callback != null) { callback(); }
    }

    public PanelInsufficient ShowInsufficient(PayableResult result)
    {
        var vm = new InsufficientViewModel(result);
        var panel = PanelManager.Instance.Show<PanelInsufficient>("InsufficientPanel", vm);
        panel.SetButton(result);
        panel.title.SetText(GameString.GetString(Message.Common_msg.INSUFFICIENT_GOLD));

        vm.OnForward += () =>
        {
            ShowGold(true);
            panel.Hide();
        };
        vm.OnBack += panel.Hide;

        return panel;
    }

    private void OnPurchaseCoin(StoreCoinDef def)
    {
        // During a tutorial the coin grant is shown with the star effect and the panel hides, with
        // no gold check and no server call.
        if (TutorialController.Instance.processing)
        {
            ExpStarController.Instance.AddCoinUIStar(transform, def.coin, null);
            Hide();
            return;
        }

        // The price holds only gold; if the user can't pay, the insufficient dialog is shown
        // instead of the confirmation.
        PriceModel price = new PriceModel(0, def.gold, 0);
        var result = Session.current.user.IsPayable(price);
        if (!result)
        {
            ShowInsufficient(result);
            return;
        }

        GameUI.Instance.ShowConfirmPanel(GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_GOLD),
        () =>
        {
            Singleton<HttpManager>.I.BuyCoin(def.id, Session.current.user.gold, (res) =>
            {
                // The coin amount is added locally only after the server reply arrives.
                Session.current.user.coin += def.coin;
                ExpStarController.Instance.AddCoinUIStar(transform, def.coin, null);
                Hide();
            });
        }, () =>
        {

        });
    }
    
	private void OnPurchaseShield(StoreShieldDef def)
	{
		// Same flow as OnPurchaseCoin without the tutorial branch; the shield state comes from the
		// server reply.
		PriceModel price = new PriceModel(0, def.gold, 0);
		var result = Session.current.user.IsPayable(price);
		if (!result)
		{
			ShowInsufficient(result);
			return;
		}
		GameUI.Instance.ShowConfirmPanel(GameString.GetString(Message.Common_msg.CONFIRM_CONSUME_GOLD),
			() =>
			{
				Singleton<HttpManager>.I.BuyShield(def.id, Session.current.user.gold, (res) =>
					{
						(Session.current.sourceLoginModel as SingleLoginModel).SetShield(res.shield);
						Hide();
					});
			}, () =>
			{

			});
	}

	private void OnInfoShield(StoreShieldDef def)
	{
		PanelManager.Instance.Show<BasicPanel>("ShieldInfoPanel",
			new ShieldDescriptionViewModel(def)
		);
	}

	private IEnumerator BuildShields(Action callback = null)
	{
		// -1 marks a purchase list; one shield tab is built per frame step.
		m_itemNum = -1;
		if(m_model != null)
		{
			m_model.SetDirty();
		}

		foreach(StoreShieldDef shield in Def<StoreShieldDef>.GetAll())
		{
			AddShieldTab(shield);
			yield return 0;
		}
		if(callback != null) callback();
	}

	GachaListModel m_gachaList;

	private IEnumerator BuildShowGacha(Action callback = null, Assets.President.ViewModels.GachaViewModel.GachaType type = Assets.President.ViewModels.GachaViewModel.GachaType.NORMAL)
	{
		// Set by the list request callback; the loop below polls it with ForceYield so Update
		// waits for the next frame instead of spinning.
		bool completed = false;
		// Gacha menus hide the shared buy count and both terms areas.
		m_model.isShareBuyableCount = false;
		m_model.isShowTerms = false;
		m_model.isShowTermsBottom = false;

		if (isGachaLocked)
		{
			// Locked: the category reads as closed and reports the tutorial's people value as the
			// unlock threshold, and no request is made.
			m_itemNum = 0;
			m_itemOpenExp = m_gachaLockPeople;
			m_model.SetDirty();
			yield break;
		}
		m_itemNum = 1;
		m_model.SetDirty();

		// The list is fetched once per show and reused across gacha menus until OnPanelShowing
		// clears it.
		if (m_gachaList == null)
		{
			Singleton<HttpManager>.I.GachaList((e, m) =>
			{
				if (!e.hasError)
				{
					m_gachaList = m;
				}
				else
				{
					GameUI.Instance.ShowAlertDialog(e, () => { });
				}
				completed = true;
			});

			while (!completed)
			{
				yield return new ForceYield();
			}
		}

		var menu = m_model.menuCategoryGroups[s_menuIndex];
		// Picks the gacha whose category group matches the current menu; with no match
		// m_model.gacha stays null as Menu left it.
		var gacha = m_gachaList.gachas.FirstOrDefault(g => g.categoryGroupId == menu.id );

		if (gacha != null)
		{
			m_model.gacha = new Assets.President.ViewModels.GachaViewModel(gacha, type, m_model, this);
			m_model.OnGacha = () =>
			{
                OnSelectGacha.SafeInvoke();
			};
			m_model.SetDirty();
		}
		if(callback != null) callback();
	}
	
	private IEnumerator BuildShowEvent(Action callback = null)
	{
        // Event menus count as one item, so the category never reads as closed.
        m_itemNum = 1;
        m_model.SetDirty();

        var menu = m_model.menuCategoryGroups[s_menuIndex];

        bool completed = false;
        List<EventStoreModel> models = null;


        // The request callback sets both locals, and the loop below waits on completed across
        // frames.
        Singleton<HttpManager>.I.GetEventStoreItems(menu.id, (m) => {
            models = m;
            completed = true;
        });

        while (!completed)
        {
            yield return new ForceYield();
        }

        // Each event becomes one EventTab, built for its first store item, followed by ordinary
        // tabs for the rest of its items.
        foreach (var m in models)
        {

			GameObject tab = null;
			var current_user = GridFacade.Instance.currentUser;
			var event_vm = m;
			// The three callbacks create the holder child, fill it with a pooled tab bound to an
			// event view model, and return that tab to the PrefabCache; `tab` is shared between
			// the fill and release callbacks.
			var vm = DynamicScrollContent.Acquire(
				LayerMask.NameToLayer("GameUI"),
				"EventTab",
				new Rect(-100, -100, 200, 200),
				m,
				(tabGo) =>
				{
					var new_go = new GameObject("animation");
					new_go.transform.parent = tabGo.transform;
					new_go.transform.localPosition = Vector3.zero;
				},
				(tabGo) =>
				{
					var eventTabPrefab = Resources.Load("Panels/EventTab") as GameObject;
					tab = (GameObject)President.Singleton<PrefabCache>.Instance.Acquire(eventTabPrefab, Vector3.zero, Quaternion.identity, false);
					tab.SetActiveWeak(true);
					tab.transform.parent = tabGo.transform.GetChild(0);
					tab.transform.localPosition = Vector3.zero;
					tab.transform.localScale = Vector3.one;
					var first_building = event_vm.storeItems.First().storeDef;
					var eventItemViewModel = new EventStoreItemViewModel(current_user, event_vm, first_building, GridFacade.Instance.features);
					eventItemViewModel.OnSelect += () => Select(eventItemViewModel);
                    // The announcement action passes the event's URL to OnShowNews subscribers.
                    eventItemViewModel.OnSelectEventAnnouncement += () => OnShowNews.SafeInvoke(event_vm.announcementUrl);
					tab.GetComponent<BindingContext>().SetViewModel(eventItemViewModel);
				},
				(tabGo) =>
				{
					President.Singleton<PrefabCache>.Instance.Release(tab);
					tab.SetActiveWeak(false);
					tab.transform.parent = President.Singleton<PrefabCache>.Instance.invalidObjectRoot;
				}
			);
			BuildingList.AddClonedObjectWithoutResetPosition(vm.gameObject, EventTabWidth, EventTabOffset);

			for (var i = 1; i < event_vm.storeItems.Count; ++i)
			{
				var item = event_vm.storeItems[i];
				// An item with quantity 0 is added locked and shows its open-condition text.
				AddBuildingTab(item.storeDef, (item.quantity == 0) ? item.openConditionText : null);
			}
        }

		if(callback != null) callback();
	}

    IEnumerator BuildShowCategory(Action callback = null)
	{
        // Counts items within the level range; it stays 0, and the category reads as closed, when
        // every listed item needs a higher level.
        m_itemNum = 0;

		LevelDef nextLevel = null;
		List<IStoreDef> headItem = new List<IStoreDef>();
		List<IStoreDef> nextItem = new List<IStoreDef>();

		// Items whose required level falls outside the range from 0 to TeamModel.GetCurrentLevel's
		// value are held back as the next unlocks.
		Range range = new Range(0, TeamModel.GetCurrentLevel(Session.current.user).value);
        var menu = m_model.menuCategoryGroups[s_menuIndex];
        var user = GridFacade.Instance.currentUser;
        var limit = GridFacade.Instance.session.storeLimit;
        var builds = Def<StoreBuildingDef>.GetAll().Where(b => !limit.isBlocked(b)).Cast<IStoreDef>();

        // The land category is closed while extend area is locked, and its unlock threshold
        // becomes that level's people value.
        if (ConstantsDef.Instance.landDef.category.group.id == menu.id && isExtendAreaLocked)
        {
            m_itemNum = 0;
            m_itemOpenExp = ConstantsDef.Instance.openExtendAreaLevel.people;
            m_model.SetDirty();
            yield break;
        }

		// Land entries for the user come first, then buildings not blocked by the session's store
		// limit, both filtered to the current menu's group.
		var stores = StoreLandDef.GetAll(user).Cast<IStoreDef>().Concat(builds).Where(store => store.category.group.id == menu.id);
		int shareBuyableCount = 0;
		int shareBuyableCountMax = 0;
		bool hasGoldCost = false;
		foreach (var store in stores)
		{
			var building = store as StoreBuildingDef;
			bool goldCost = building != null && building.GetPrice(user).gold > 0;
			if( Session.current.isMulti && goldCost)
				continue;	// マルチプレイ時に金が必要なら出さない

			// Items outside their start and end time are skipped, and they don't affect the
			// gold-cost flag either.
			if (store.startAt > TimeProvider.time ||
				store.endAt < TimeProvider.time)
				continue;
			
			hasGoldCost |= goldCost;
			if (!range.Contains(store.requiredLevel.GetValue()))
			{
				if (nextLevel == null || nextLevel.value > store.requiredLevel.value)
				{
					nextLevel = store.requiredLevel;

					nextItem.Clear();
					nextItem.Add(store);
					m_itemOpenExp = nextLevel.people;
				}
				else if (nextLevel.value == store.requiredLevel.value)
				{
					nextItem.Add(store);
				}
				continue;
			}

			// The first in-range item refreshes the model once so the category stops reading as
			// closed.
			if (++m_itemNum == 1)
			{
				m_model.SetDirty();
			}

			var buyableNum = building == null ? 0 : user.GetBuyableNum(building.building, Session.current, this.userLevel);
            var buyableNumMax = building == null ? 0 : LevelBuildingGroupDef.GetBuyableNum(building.building, this.userLevel);
			// The shared counts are the largest values over the in-range items, including sold-out
			// ones.
			shareBuyableCount = Math.Max(shareBuyableCount, buyableNum);
			shareBuyableCountMax = Math.Max(shareBuyableCountMax, buyableNumMax);
			// An in-range building that can't be bought now joins the next-unlock group when its
			// next buyable level ties with or beats the current lowest; otherwise it isn't shown.
			if (building != null && buyableNum <= 0)
			{
				var lv = LevelBuildingGroupDef.GetNextBuyableLevel(building.building, user, user.level);
				if (lv != null)
				{
					if (nextLevel == null || nextLevel.value > lv.value)
					{
						nextLevel = lv;
						nextItem.Clear();
						nextItem.Add(store);
						m_itemOpenExp = lv.people;
						continue;
					}
				}

				if (lv != null && nextLevel.value == lv.value)
				{
					nextItem.Add(store);
				}
				continue;
			}

			headItem.Add(store);
			// One in-range item is handled per step, so Update can stop between items.
			yield return 0;
		}
		m_model.isShowTermsBottom = hasGoldCost;
		m_model.isShareBuyableCount = false;
		m_model.shareBuyableCount = shareBuyableCount;
		m_model.shareBuyableCountMax = shareBuyableCountMax;
        
		// Tabs are added only after the scan, available items first and the next-unlock group
		// after them, so the unlock tabs always follow; when nothing is in range, no tab is built.
		if (m_itemNum > 0)
		{
			foreach (var item in headItem)
			{
				AddBuildingTab(item);
			}
			foreach (var item in nextItem)
			{
				AddBuildingTab(item);
			}
		}

		// The callback runs before the final refresh of the model.
		if(callback != null) callback();

		m_model.SetDirty();
	}

    /// <summary>
    /// Set by Select before OnSelect fires, so subscribers read the chosen item here.
    /// </summary>
    public StoreItemViewModel selectedItem { get; private set; }

    private void AddBuildingTab(IStoreItem item, string unlockCondition = null)
	{
		var bItem = item as IBuildingStoreItem;
		// Training buildings use their own prefab, width and offset.
		if (bItem != null && bItem.building.isTrainingBuilding)
		{
			AddTrainingTab(item, unlockCondition);
			return;
		}

		GameObject tab = null;

		var user = GridFacade.Instance.currentUser;
        var content = DynamicScrollContent.Acquire(
			LayerMask.NameToLayer("GameUI"),
			"BuildingTab",
            new Rect(-100, -100, 200, 200),
            item,
            (tabGo) =>
            {
                var new_go = new GameObject("animation");
                new_go.transform.parent = tabGo.transform;
                new_go.transform.localPosition = Vector3.zero;
            },
            (tabGo) =>
            {
                if (!m_buildingTab) m_buildingTab = Resources.Load("Panels/BuildingTab") as GameObject;
                if (!m_goldCostBuildingTab) m_goldCostBuildingTab = Resources.Load("Panels/GoldCostBuildingTab") as GameObject;
                // The gold-cost prefab is used when the model's isShowTermsBottom is true at the
                // moment the tab is filled, which BuildShowCategory sets from the items it
                // scanned.
                tab = (GameObject)President.Singleton<PrefabCache>.Instance.Acquire(m_model.isShowTermsBottom ? m_goldCostBuildingTab : m_buildingTab, Vector3.zero, Quaternion.identity, false);
                tab.SetActiveWeak(true);
                tab.transform.parent = tabGo.transform.GetChild(0);
                tab.transform.localPosition = Vector3.zero;
                tab.transform.localScale = Vector3.one;

                var tabScript = tab.GetComponent<BuildingTab>();
                var vm = StoreItemViewModel.Create(user, item, GridFacade.Instance.features);
                vm.OnSelect += () => Select(vm);
                if (unlockCondition != null) vm.Lock(unlockCondition);
                tabScript.GetComponent<BindingContext>().SetViewModel(vm);

                tabScript.SetNamePosition(vm.isOther);
                // Only the item stored by ShowBuilding(IStoreDef) gets the highlight.
                tabScript.SetHighlightActive(item == m_highlightBuilding);
                tabScript.HighlightAnimator.GetComponent<ColorUpdate>().SetColor(Color.white);
            },
            (tabGo) =>
            {
                President.Singleton<PrefabCache>.Instance.Release(tab);
                tab.SetActiveWeak(false);
                tab.transform.parent = President.Singleton<PrefabCache>.Instance.invalidObjectRoot;
            }
		);
		BuildingList.AddClonedObjectWithoutResetPosition(content.gameObject, BuildingTabWidth, BuildingTabOffset);

		// Child 0 is the holder the tab is parented under, so playing the animation on it moves
		// the tab with it.
		var animation_obj = content.transform.GetChild(0);
		animation_obj.transform.localPosition = Vector3.zero;
		this.Animation.Play(animation_obj.gameObject);
	}
	
	private void AddTrainingTab(IStoreItem item, string unlockCondition = null)
	{
		GameObject tab = null;

		var user = GridFacade.Instance.currentUser;
		var content = DynamicScrollContent.Acquire(
			LayerMask.NameToLayer("GameUI"),
			"TrainingTab",
			new Rect(-100, -100, 200, 200),
			item,
			(tabGo) =>
			{
				var new_go = new GameObject("animation");
				new_go.transform.parent = tabGo.transform;
				new_go.transform.localPosition = Vector3.zero;
			},
			(tabGo) =>
			{
				// Same as AddBuildingTab but with the TrainingTab prefab, no name positioning and
				// the training width and offset.
				if (!m_trainingTab) m_trainingTab = Resources.Load("Panels/TrainingTab") as GameObject;
				tab = (GameObject)President.Singleton<PrefabCache>.Instance.Acquire(m_trainingTab, Vector3.zero, Quaternion.identity, false);
				tab.SetActiveWeak(true);
				tab.transform.parent = tabGo.transform.GetChild(0);
				tab.transform.localPosition = Vector3.zero;
				tab.transform.localScale = Vector3.one;

				var tabScript = tab.GetComponent<BuildingTab>();
				var vm = StoreItemViewModel.Create(user, item, GridFacade.Instance.features);
				vm.OnSelect += () => Select(vm);
				if (unlockCondition != null) vm.Lock(unlockCondition);
				tabScript.GetComponent<BindingContext>().SetViewModel(vm);

				tabScript.SetHighlightActive(item == m_highlightBuilding);
				tabScript.HighlightAnimator.GetComponent<ColorUpdate>().SetColor(Color.white);
			},
			(tabGo) =>
			{
				President.Singleton<PrefabCache>.Instance.Release(tab);
				tab.SetActiveWeak(false);
				tab.transform.parent = President.Singleton<PrefabCache>.Instance.invalidObjectRoot;
			}
		);
		BuildingList.AddClonedObjectWithoutResetPosition(content.gameObject, TrainingTabWidth, TrainingTabOffset);

		var animation_obj = content.transform.GetChild(0);
		animation_obj.transform.localPosition = Vector3.zero;
		this.Animation.Play(animation_obj.gameObject);
	}

	private void Select(StoreItemViewModel vm)
	{
		// While tutorial-locked, only the unlocked item or a land item can be selected; otherwise
		// every tap selects.
		if (vm.item == m_unlockedItem || !m_locked || vm.item is StoreLandDef)
		{
			selectedItem = vm;
			OnSelect.SafeInvoke();
			// A selected item is removed from playerPrefsModel.newStoreItems.
			Singleton<President.App.Main>.Instance.playerPrefsModel.newStoreItems.Remove(vm.item);
		}
	}

	public Assets.President.ViewModels.GachaViewModel selectedGacha
	{
		get
		{
			return m_model.gacha;
		}
	}

	public void AddCoinTab(StoreCoinDef coinDef, bool isTutorial)
	{
        if (!m_coinTab) m_coinTab = Resources.Load("Panels/CoinTab") as GameObject;
        // The tab's purchase callback leads to OnPurchaseCoin, with the gold check, confirmation
        // and server call.
        GameObject obj = CoinList.AddObject(m_coinTab, BuildingTabWidth, BuildingTabOffset);

        CoinTabViewModel vm = new CoinTabViewModel(coinDef, isTutorial);
        vm.OnPurchaseCallback += OnPurchaseCoin;
        obj.GetComponent<BindingContext>().SetViewModel(vm);
    }

	public void AddShieldTab(StoreShieldDef shieldDef)
	{
		if (!m_shieldTab) m_shieldTab = Resources.Load("Panels/ShieldTab") as GameObject;
		// Purchase taps go to OnPurchaseShield, and the info button opens ShieldInfoPanel.
		GameObject obj = ShieldList.AddObject(m_shieldTab, BuildingTabWidth, BuildingTabOffset);

		var vm = new ShieldTabViewModel(shieldDef);
		vm.OnPurchaseCallback += OnPurchaseShield;
		vm.OnInfoCallback += OnInfoShield;
		obj.GetComponent<BindingContext>().SetViewModel(vm);
	}

	public void AddPurchaseTab(PurchaseModel purchase)
	{
        if (!m_chargeTab) m_chargeTab = Resources.Load("Panels/ChargeTab") as GameObject;

        var model = purchase;
	    var go = ExchangeList.AddObject(m_chargeTab, BuildingTabWidth, BuildingTabOffset);
	    var exchange = go.GetComponent<ExchangeTab>();
        exchange.Initialize(purchase);
	    exchange.m_model.OnPurchase += () =>
	    {
            // m_processing rejects repeat taps until a buy result, a closed web view or a refusal
            // clears it.
            if (m_processing) { return; }
            m_processing = true;
            this.Lock();

            // When allowed, the store purchase starts and m_processing stays true until OnBuyItem
            // or OnFailedToBuyItem. When refused, the panel closes and the flag clears. Both paths
            // unlock the panel.
            StartCoroutine(CheckCanPurchase(exchange.m_model.productId, (isEnabled) =>
            {
                if (isEnabled)
                {
                    model.Purchase(typeof(PanelBuild).Name);
                }
                else
                {
                    Close();
                    m_processing = false;
                }
                this.Unlock();
            }));
	    };
	}

    /// <summary>
    /// Runs the checks in order: birthday entry, purchase allowance, parental password if enabled,
    /// then the server. onComplete(true) is reached only when the server allows the product or the
    /// user confirms the overuse warning.
    /// </summary>
    public IEnumerator CheckCanPurchase(string productId, Action<bool> onComplete)
    {
        bool canPurchase = false;
        bool completed = false;
        bool isOverUse = false;

        var settingModel = ((PlayingLoginModel) Singleton<President.App.Main>.Instance.currentLoginModel).setting;

        //一度も誕生日を入力したことがなければ先に入力させる
        if (!Session.current.user.birth.isSetBirthday)
        { 
            // Polled below each frame; OnBirthFinished clears it when the birthday panel is done.
            m_showingBirthPanel = true;

            GameUI.Instance.OnBirthFinished += OnBirthFinished;
            GameUI.Instance.ShowBirthDescriptionPanel(m_panels);

            while (m_showingBirthPanel)
            {
                yield return null;
            }

            GameUI.Instance.OnBirthFinished -= OnBirthFinished;

            //誕生日を入力しなければ購入画面表示しない
            if (!Session.current.user.birth.isSetBirthday)
            {
                this.Unlock();
                yield break;
            }
        }
        
        //プリペイドが許可されているかチェック
        if (!Session.current.user.birth.canPurchase)
        {
            // Refused locally with the not-enabled message before any server request.
            GameUI.Instance.ShowAlertDialog(GameString.GetString(Message.Common_msg.ERR_GOLD_CHARGE_IS_NOT_ENABLED), () => onComplete(false));
            yield break;
        }

        //リストリクト機能有効ならパスワードチェック
        if (settingModel.enableSecurity)
        {
            bool parentCheckPanel = true;
            bool check = false;

            // The callback clears the wait flag and stores the password result; a failed check
            // ends with false and no dialog here.
            GameUI.Instance.ShowCheckParentPassword((success) => {
                parentCheckPanel = false; check = success;
            });

            while (parentCheckPanel)
            {
                yield return null;
            }
            
            if (!check)
            {
                onComplete(false);
                yield break;
            }
        }

        // Kept as the alert text when the server refuses with a reason not listed below.
        string reasonMsg = "Unknown Error";

        Singleton<HttpManager>.I.CanPurchase(productId, Native.GetMarketType(), (e, m) =>
        {
            if (!e.hasError)
            {
                // Only a result value of 1 allows the purchase.
                canPurchase = m.result == 1;
                if (!canPurchase)
                {
                    switch (m.reason)
                    {
                        case "ERR_GOLD_CHARGE_IS_NOT_ENABLED":
                            reasonMsg =
                                GameString.GetString(Message.Common_msg.ERR_GOLD_CHARGE_IS_NOT_ENABLED);
                            break;
                        case "ERR_GOLD_OVER_LIMIT_OF_CHARGE":
                            reasonMsg =
                                GameString.GetString(Message.Common_msg.ERR_GOLD_OVER_LIMIT_OF_CHARGE);
                            break;
                        case "ERR_GOLD_OVER_LIMITTER_OVERUSE":
                            reasonMsg =
                                GameString.GetString(Message.Common_msg.OVERUSE_STOPPER_ACTION);
                            // The overuse case alone is marked so the user is asked to confirm and
                            // may still go ahead.
                            isOverUse = true;
                            break;
                        case "ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID":
                            reasonMsg =
                                GameString.GetString(Message.Common_msg.ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID);
                            break;
                        default:
                            break;
                    }
                }
            }
            else
            {
                // On a request error the alert shows the error's message.
                reasonMsg = e.message;
            }
            completed = true;
        });

        while (!completed)
        {
            yield return 0;
        }

        if (!canPurchase)
        {
            if (isOverUse)
            {
                // Confirming the overuse warning completes with true, cancelling with false.
                GameUI.Instance.ShowConfirmPanel(reasonMsg, () => onComplete(true), () => onComplete(false));
            }
            else
            {
                GameUI.Instance.ShowAlertDialog(reasonMsg, () => onComplete(false));
            }
        }
        else
        {
            onComplete(canPurchase);
        }
    }

    private void OnBirthFinished()
    {
        m_showingBirthPanel = false;
    }

    public void OnFailedToBuyItem(string productId)
    {
        // Clears the purchase guard so a new purchase tap is accepted.
        m_processing = false;
    }

    public void OnBuyItem(string productId)
    {
        m_processing = false;
        // Reports the purchase to the tracking calls, and also the revenue when the product is in
        // the purchase list.
        Native.TrackAdjustInAppPurchase(productId);
        FacebookController.Instance.LogPurchase(productId);
        var model = President.Singleton<PurchaseListManager>.I.purchaseList.FirstOrDefault(p => p.productId == productId);
        if (model != null)
        {
            Native.TrackAdjustRevenueEvent(model.price, model.currencyCode);
        }

        var request = new President.Models.Apis.CurrentGold();
        // The gold balance is fetched again from the server rather than added locally; on success
        // a message shows the product's gold, the bound view model refreshes and the panel closes.
        // On an error the panel stays open.
        request.Request((x, y) =>
        {
            if (!x.hasError)
            {
                this.GetCurrentUser().SetGold((int)y);
                var p = President.Singleton<PurchaseListManager>.I.purchaseList.FirstOrDefault(c => c.productId == productId);
                if (p != null)
                {
                    GameUI.Instance.ShowAlertDialog(String.Format(GameString.GetString(Message.Common_msg.GOLD_PURCHASE), p.gold), () => { });
                    GetComponent<BindingContext>().viewModel.SetDirty();
                }
                Close();
            }
        });
    }
    
    public void ShowExchangeCash()
    {
        // Set before the early return, so it holds even when the exchange is already shown or gold
        // is unavailable.
        isDontRebootable = true;

        if (ExchangeContext.activeSelf || !GridFacade.Instance.features[FeatureType.USE_GOLD].isAvailable)
            return;

        // Slides the menu to local x -521 over one second; CloseExchange slides it back to -290.
        iTween.MoveTo(BuildingMenu, iTween.Hash("x", -521, "time", 1, "islocal", true));
        BuildingContext.SetActive(false);
        ShieldContext.SetActive(false);
        CoinContext.SetActive(false);
        ExchangeContext.SetActive(true);

        ExchangeList.Clear();
        if (m_model != null)
        {
		    m_model.gacha = null;
            m_model.isShowTerms = true;
            m_model.isShowVipBonuses = true;
            // The back button shows only when the panel was not opened in purchase mode.
            m_model.isBack = !m_initExchange;
            m_model.SetDirty();
        }

        m_buildShowEnum = BuildShowExchange();
	}

	protected void CloseExchange()
	{
		// Goes back to the building list and rebuilds the saved category.
		iTween.MoveTo(BuildingMenu, iTween.Hash("x", -290, "time", 1, "islocal", true));
		BuildingList.Clear();
		BuildingContext.SetActive(true);
		ShieldContext.SetActive(false);
		ExchangeContext.SetActive(false);
        CoinContext.SetActive(false);

        if (m_model != null)
        {
            m_model.isShowTerms = false;
            m_model.isShowVipBonuses = false;
            m_model.SetDirty();
        }
        
		BuildShow(null);
	}

    public void ShowCoinInternal()
    {
        isDontRebootable = true;

        // Unlike ShowExchangeCash this doesn't check the gold feature; only an already visible
        // coin list returns early.
        if (CoinContext.activeSelf)
            return;

        iTween.MoveTo(BuildingMenu, iTween.Hash("x", -521, "time", 1, "islocal", true));
        BuildingContext.SetActive(false);
        ShieldContext.SetActive(false);
        ExchangeContext.SetActive(false);
        CoinContext.SetActive(true);

        CoinList.Clear();

        if (m_model != null)
        {
			m_model.gacha = null;
			m_model.isShowTerms = true;
            m_model.isShowVipBonuses = false;
            m_model.isBack = true;
            m_model.SetDirty();
        }

        m_buildShowEnum = BuildShowCoin();
    }

    protected void OnVipBonuses()
    {
        PanelManager.Instance.Show<BasicPanel>("VipLevelPanel",
            new VipLevelViewModel()
        );
    }

	private void BuildShow(System.Action callback)
	{
		// A saved index past the end of the menu list falls back to the first menu.
		if (m_model.menuCategoryGroups.Count <= s_menuIndex)
		{
			s_menuIndex = 0;
		}

        var menu = m_model.menuCategoryGroups[s_menuIndex];
		// GACHA and GACHAEVENT build the same gacha view with different types, EVENT builds event
		// tabs and any other type builds the building category.
		if (menu.type == CategoryType.GACHA)
		{
			m_buildShowEnum = BuildShowGacha(callback, Assets.President.ViewModels.GachaViewModel.GachaType.NORMAL);
		}else if(menu.type == CategoryType.GACHAEVENT){
			m_buildShowEnum = BuildShowGacha(callback, Assets.President.ViewModels.GachaViewModel.GachaType.EVENT);
		}
		else if (menu.type == CategoryType.EVENT)
		{
            m_buildShowEnum = BuildShowEvent(callback);
		}
		else
		{
			m_buildShowEnum = BuildShowCategory(callback);
			
		}
		// Fires as soon as the build is queued, before any tab exists.
		OnChangeCategory.SafeInvoke(menu);
	}

	protected void OnMenu(Button b)
	{
		// Menu taps are ignored while a tutorial lock is active.
		if (m_locked)
			return;
		Debug.Log("OnMenu "+b.name);
		var item = b.GetComponent<SpinnerItem>();
		var spinner = BuildingMenu.GetComponent<Spinner>();
		spinner.ScrollTo(item.index, false);

	}

	protected void Menu(int index)
	{
		Menu(index, null);
	}

	private void Menu(int index, System.Action callback)
	{
		Debug.Log("Menu " + index);
		// Stores the index in the static so later shows reopen this menu, then clears the gacha
		// and the list before building.
		s_menuIndex = index;
		m_model.gacha = null;
		m_model.SetDirty();
		BuildingList.Clear();
		BuildShow(callback);
	}

	public void DontWaitShowCategory(StoreCategoryGroupDef category)
	{
		// Builds the category through Update over frames, while ShowBuilding finishes the build
		// inside the call.
		var index = m_model.menuCategoryGroups.FindIndex(x => x.id == category.id);
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(index, true);
		Menu(index, () => { });
	}

	public void ShowBuilding(StoreCategoryGroupDef category)
	{
		var index = m_model.menuCategoryGroups.FindIndex(x => x.id == category.id);
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(index, true);
		Menu(index, () => { });
		while (this.m_buildShowEnum.MoveNext()) ;
		this.m_buildShowEnum = null;
	}

	public void ShowBuilding(BuildingDef building)
	{
		// Opens the category of the first store entry of the building.
		ShowBuilding(building.GetStores().First());
	}

	public void ShowBuilding(IStoreDef item)
	{
		// Stored before building so AddBuildingTab and AddTrainingTab highlight the matching tab.
		this.m_highlightBuilding = item;
		var index = m_model.menuCategoryGroups.FindIndex(x => x.id == m_highlightBuilding.category.group.id);
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(index, true);
		bool completed = false;
		Menu(index, () => completed = true);
		while (this.m_buildShowEnum.MoveNext()) ;
		this.m_buildShowEnum = null;

		if(m_highlightBuilding != null)
		{
			// The scroll to the highlighted tab waits until the build callback has set completed,
			// then scrolls the list to that tab's index.
			this.InvokeAfterCoroutine(
				this.WaitUntil(() => completed),
				() =>
				{
					var highlight_index = this.BuildingList.FindIndex(x => x.obj.GetDynamicScrollContext() == this.m_highlightBuilding);
					this.BuildingList.ScrollTo(highlight_index, true);
				}
			);
		}
	}

	public void ShowGacha(int index = 1)
	{
		// The menu index comes from the model's gacha category index.
		var gachaindex = m_model.gachaCategoryIndex;
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(gachaindex, true);
		Menu(gachaindex, null);
	}

	public void ShowIndex(int menuIndex)
	{
		this.BuildingMenu.GetComponent<Spinner>().ScrollTo(menuIndex, true);
		Menu(menuIndex, null);
	}

	public void ShowGold(bool hideBack = false)
	{
		// Marks purchase mode for the next OnPanelShowing and hides the menu spinner completely,
		// unlike ShowExchangeCash, which slides it aside.
		m_initExchange = true;
        isDontRebootable = true;

        BuildingMenu.SetActive(false);
		BuildingContext.SetActive(false);
		ShieldContext.SetActive(false);
		ExchangeContext.SetActive(true);
        CoinContext.SetActive(false);

        ExchangeList.Clear();
		if(m_model != null)
		{
			m_model.gacha = null;
			m_model.isShowTerms = true;
            m_model.isShowVipBonuses = true;
			// ShowInsufficient passes true, so the exchange opened from there has no back button.
			m_model.isBack = !hideBack;
			m_model.SetDirty();
		}

		this.m_buildShowEnum = this.BuildShowExchange();
	}

    public void ShowCoin(bool hideBack = false)
    {
        m_initExchange = true;
        isDontRebootable = true;

        BuildingMenu.SetActive(false);
        BuildingContext.SetActive(false);
        ShieldContext.SetActive(false);
        ExchangeContext.SetActive(false);
        CoinContext.SetActive(true);

        // Coin tabs are built into CoinList by BuildShowCoin.
        ExchangeList.Clear();
        if (m_model != null)
        {
			m_model.gacha = null;
			m_model.isShowTerms = true;
            m_model.isShowVipBonuses = false;
            m_model.isBack = !hideBack;
            m_model.SetDirty();
        }

        this.m_buildShowEnum = this.BuildShowCoin();
    }
    
	public void ShowShields()
	{
		m_initExchange = true;
		isDontRebootable = true;

		BuildingMenu.SetActive(false);
		BuildingContext.SetActive(false);
		ShieldContext.SetActive(true);
		ExchangeContext.SetActive(false);
		CoinContext.SetActive(false);

		ShieldList.Clear();
		if (m_model != null)
		{
			m_model.gacha = null;
			m_model.isShowTerms = true;
			m_model.isShowVipBonuses = true;
			m_model.isBack = true;
			m_model.SetDirty();
		}

		this.m_buildShowEnum = this.BuildShields();
	}

	public void tutorialLocker(IStoreItem item)
	{
        // Disables the panel's own colliders and the marked tutorial item's collider, and records
        // the item so Select still accepts it.
        tutorialAllLocker();

		var tutorialItemMarker = TransformMarker.Retrieve("TutorialItem");
		BoxCollider collider = tutorialItemMarker.GetComponent<BoxCollider>();
		collider.enabled = false;

		m_unlockedItem = item;
	}

    public void tutorialInfoLocker(StoreBuildingDef item)
    {
        // Same lock without recording an item, so Select then accepts only land items or an item
        // recorded earlier.
        tutorialAllLocker();

        var tutorialItemMarker = TransformMarker.Retrieve("TutorialItem");
        BoxCollider collider = tutorialItemMarker.GetComponent<BoxCollider>();
        collider.enabled = false;
    }

	BoxCollider[] m_selfColliders;
    private void tutorialAllLocker()
    {
        // m_locked also makes OnMenu and Select refuse input.
        foreach (var col in m_selfColliders)
        {
            col.enabled = false;
        }

        m_locked = true;
    }

	/// <summary>
	/// The panel has finished showing, so its items stand where they stay.
	/// </summary>
	public bool showChecker()
	{
		return isShown;
	}

	/// <summary>
	/// Leaves m_unlockedItem as it is, so an item recorded by an earlier tutorialLocker(item) call
	/// can still be selected.
	/// </summary>
	public void tutorialLocker()
    {
        tutorialAllLocker();

        var tutorialItemMarker = TransformMarker.Retrieve("TutorialItem");
        BoxCollider collider = tutorialItemMarker.GetComponent<BoxCollider>();
        collider.enabled = false;
    }

    /// <summary>
    /// Cleared by OnBirthFinished; CheckCanPurchase polls it while the birthday panel is open.
    /// </summary>
    bool m_showingBirthPanel = false;

    /// <summary>
    /// Guards the gold purchase flow; set in AddPurchaseTab and cleared by the buy results, a
    /// refusal or closing a web view.
    /// </summary>
    bool m_processing = false;

	public void ClosePanel()
	{
		Close();
	}

    /// <summary>
    /// The last web view opened by ShowWebView; its close and hide handlers read this field.
    /// </summary>
    PanelWebView m_panelWebView;

    //今選択しているカテゴリーはすべてが１人建設か？
    public bool isCategoryClosed { get { return m_itemNum == 0; } }
    //すべてが１人建設の場合はこのカテゴリーがどの経験値まで解放されているか
    public int categoryOpenExp { get { return m_itemOpenExp; } }
    /// <summary>
    /// The one item Select accepts during a tutorial lock.
    /// </summary>
    IStoreItem m_unlockedItem = null;

    bool m_locked = false;

    /// <summary>
    /// Squash or restore tween on the tabs; a new scroll event stops the running one.
    /// </summary>
    TweeningContext<float> m_scrollAnimation;
}
