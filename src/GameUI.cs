/*
 * Runs the heads-up interface drawn over the city grid: the buttons, gauges, popups and effects.
 * Each child GameUIElement carries a behaviour tag. RetrieveAnimatedButtons builds one
 * VisibilityController per distinct tag, and every other frame LateUpdate passes each controller's
 * decision to all elements sharing that tag. The nested GameUIState modes lock the controllers of
 * the tags they hide when entered and unlock the same ones when left. Around that core sit the
 * population and gold animations, the birthday and buyout flows, the context buttons for a
 * selected building, and many helpers that open named panels through PanelManager and wire their
 * callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Game.Scripts.System;
using System.Linq;
using President;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Views;
using President.Tutorial;
using President.Tweening;
using President.ViewModels;
using Binders = President.Binders;
using Assets.Game.Scripts.System.UI;
using Assets.President.ViewModels;
using President.Game;
using Assets.Game.Scripts;
using TimeProvider = President.TimeProvider;
using PanelGeneralAlert = PanelGeneralConfirm;

/// <summary>
/// Exposes m_stateHolder through IHasStateHolder. The public mode methods enter states through
/// LState(), and ShowInformationButtons reads the same holder's state to detect buyout selection.
/// </summary>
public class GameUI : Panel, IHasStateHolder
{
    /// <summary>
    /// The three events below are raised by ShowShipping, ShowMarket and ShowInfoWindow. This class
    /// only forwards them, so with no subscriber those calls do nothing.
    /// </summary>
    public event Action<BuildingModel> OnShipping;

    public event Action<BuildingModel> OnMarket;
	
	public event Action<UserModel, Building> OnInfoWindow;

    /// <summary>
    /// Raised through SafeInvoke whenever the birthday flow finishes: when the description or birth
    /// panel is closed, when the confirm panel is closed, and after a successful save.
    /// </summary>
    public event Action OnBirthFinished;

    /// <summary>
    /// Created anew by every ShowNpcPurchase call. StartBuyout, CloseBuyout, the branch helpers and
    /// CloseBuyoutWindow all dereference it, so they only make sense after ShowNpcPurchase has
    /// bound a window.
    /// </summary>
    private BuyoutWindowViewModel m_buyoutWindowViewModel;

    #region ButtonSchedule

    /// <summary>
    /// Pending targets for the next ShowBuild call. ShowBuild checks building, item, category,
    /// gacha and menu index in that order, uses only the first one that is set and clears it. The
    /// others stay pending for a later call.
    /// </summary>
    private BuildingDef m_scheduledBuilding;

    private IStoreDef m_scheduledItem;

    private StoreCategoryGroupDef m_scheduledCategory;

    /// <summary>
    /// Nullable so that an id or index of 0 can still be scheduled; null means nothing is pending.
    /// </summary>
    private int? m_scheduledGacha = null;

    private int? m_scheduledMenuIndex = null;

    #endregion

    /// <summary>
    /// Holds the current GameUIState. GetStateHolder hands out this instance, and
    /// ShowInformationButtons inspects its state.
    /// </summary>
    private StateHolder m_stateHolder = new StateHolder();
    President.IStateHolder IHasStateHolder.GetStateHolder() { return m_stateHolder; }

	public static string   languageID = null;
    public static tk2dSpriteCollectionData textAtlas = null;

    /// <summary>
    /// Indexed by Session.current.GetTeamNumber in CreatePopulationSphere, so the team numbers used
    /// there must be 0 or 1. Each id is passed to TransformMarker.Retrieve to find where a team's
    /// population sphere should fly.
    /// </summary>
    private static readonly string[] s_teamIds = 
    {
        "TEAM_GREEN_POPULATION",
        "TEAM_BLUE_POPULATION"
    };
	
	[SerializeField]
	protected ThankYou m_thankYou;
    /// <summary>
    /// Assigned in Awake. Nested states and the panel callbacks reach the live GameUI through it,
    /// e.g. BuyoutSelectViewing.LeaveImpl and the Cancel handlers that restore ConstructButton.
    /// </summary>
    public static GameUI Instance;

    public GameObject BuyGrid;

    public ConstructButtons ConstructButton;   // 建築ボタン
    public StorageButtons SingleStorageButton; // 倉庫ボタン
    public StorageButtons MultiStorageButton; // 倉庫ボタン
    public MenuControl MenuButton;       // メニューボタン
    public ButtonToggle ChatButton;
    public AttackerSelector AttackerSelector; // 攻撃士選択ウィンドウ

    public GameObject itemFrame; // アイテムを選択した時に表示されるやつ
    [HideInInspector]
    public ItemFrameViewModel itemFrameModel;
    public Button ViewButton;
    [SerializeField]
    ButtonSmoothToggle BtnBuildingModity;
    [SerializeField]
    President.UI.AnimatedButtons InformationButtons;
    [SerializeField]
    PvPEventInfoHeader m_pvpEventInfoHeader;

    public GameObject BuildingConstructPanel;
    public GameObject ProduceButton;
    public GameObject BtnStaff;
    public GameObject BtnReleaseStaff;
    public ProgressBar ExpBar;           //経験値ゲージ
    public ButtonToggle UITabButton;
    public AreaDirectionArrowTab AreaDirectionArrowButton;
    /// <summary>
    /// All GameUIElements below this object, inactive ones included, collected once in
    /// RetrieveAnimatedButtons. LateUpdate, ActiveSkillViewing.SetUp and ShowNpcPurchase search it
    /// by behaviour.
    /// </summary>
    private GameUIElement[] m_elements;
    /// <summary>
    /// One controller per distinct behaviour among m_elements, in first-seen order.
    /// GetVisibilityController returns entries from this array.
    /// </summary>
    VisibilityController[] m_elementControllers;

    /// <summary>
    /// Whole-UI visibility lock. While it is locked, LateUpdate passes false as the show request to
    /// every controller, and several Show and Confirm actions return early through IsLocked.
    /// </summary>
    Locker m_visibilityLocker;
    public Locker visibilityLocker { get { return m_visibilityLocker; } }
    /// <summary>
    /// Creating the locker in the constructor means visibilityLocker is non-null as soon as the
    /// component exists, before Awake runs. ToggleVisibility is handed to it as its callback.
    /// </summary>
    public GameUI()
    {
        m_visibilityLocker = new Locker(ToggleVisibility).SetLabel("GameUIVisibility");
    }
    /// <summary>==============================
    /// 内包オブジェクト
    /// ===============================
    /// </summary>
    [SerializeField]
    protected GameObject populationRoot;
    [SerializeField]
    protected tk2dCameraAnchor populationAnchor;
    [SerializeField]
    protected tk2dTextMesh populationIcon;
    [SerializeField]
    protected tk2dBaseSprite populationProgressGauge;
    [SerializeField]
    protected tk2dTextMesh goldCurrentValue;
    [SerializeField]
    protected Game.Scripts.UI.PeopleBar m_peopleBar;
    [SerializeField]
    private GameUIAnchors anchors;

    public GameUIAnchors Anchors { get { return anchors; } }

    [SerializeField]
    private MultiUI multiUI;
    public MultiUI MultiUI { get { return multiUI; } }
    [SerializeField]
    private TrashBox trashBox;
    /// <summary>==============================
    /// 変数群
    /// ===============================
    /// </summary>
    private Vector3 m_populationRootDefaultLocalPosition = Vector3.zero;
    /// <summary>
    /// The sign of the last population change picks the animation: zero or more swells the root, a
    /// negative value shakes it.
    /// </summary>
    private int m_currentPopulationAnimeValue = 0;
    /// <summary>
    /// Flipped on every shake update, so consecutive offsets alternate between left and right.
    /// </summary>
    private bool m_isLeftPopulationShake = false;
    /// <summary>
    /// Starting colour of the gold flash; OnUpdateGoldColor fades from it to white.
    /// </summary>
    private Color m_goldAnimColor = Color.white;

    /// <summary>
    /// Returns null when there is no BindingContext, and also when the bound view model is not a
    /// GameViewModel, because of the as cast. OnUpdatePopulationEffect and ResetPopulation
    /// dereference it, so they need Setup to have run first.
    /// </summary>
    public GameViewModel viewModel 
    { 
        get 
        {
            var binder = GetComponent<Binders.BindingContext>();
            if (binder == null) return null;
            else return binder.viewModel as GameViewModel;
        }
    }

    #region Visivility Validation

    /// <summary>
    /// Behaviour tag mapped to the remaining forced-visible budget. TemporaryShow writes 5, and
    /// CheckTemporaryShowing counts it down and drops the entry.
    /// </summary>
    Dictionary<GameUIElement.Behaviour, float> temporaryShowing = new Dictionary<GameUIElement.Behaviour, float>();
    /// <summary>
    /// Lock, Unlock and IsLocked act on visibilityLocker, which hides the whole UI. The input pair
    /// below acts on a different locker.
    /// </summary>
    public void Lock()
    {
        visibilityLocker.Lock();
    }

    public void Unlock()
    {
        visibilityLocker.Unlock();
    }

    public bool IsLocked()
    {
        return visibilityLocker.isLocked;
    }

    /// <summary>
    /// Uses the locker inherited from Panel, not visibilityLocker, so locking input leaves
    /// visibility untouched.
    /// </summary>
    public void LockInput()
    {
        locker.Lock();
    }

    public void UnlockInput()
    {
        locker.Unlock();
    }

    /// <summary>
    /// Binds the view model before anything reads it. The PvP header, multiplayer UI, attacker list
    /// and people bar are then initialised from vm, and Acquire reactivates the object that Awake
    /// switched off. The GetComponent call assumes a BindingContext sits on this object.
    /// </summary>
    public void Setup(GameViewModel vm)
    {
        GetComponent<Binders.BindingContext>().SetViewModel(vm);
        // The Unity bool conversion skips the header when it is unassigned or destroyed.
        if(m_pvpEventInfoHeader) m_pvpEventInfoHeader.Initialize(vm.pvpEventInfo);
        if (vm.isMultiPlay)multiUI.Initialize();
        // In a rival's city the player picks from the attackers the player has.
        if (vm.isRivalView && AttackerSelector != null) AttackerSelector.InitializeAttackerList();
		m_peopleBar.Initialize(vm.level, vm.currentPeople);
		// Acquire comes last, so LateUpdate only starts once the view model and the parts above
		// are ready.
		Acquire();

	}

    /// <summary>
    /// First throws when no controller has this behaviour, which is the case when no child element
    /// carries the tag. The catch reports it, logs the missing behaviour and returns null.
    /// GameUIState.GetInvisibles removes such nulls with NotNull.
    /// </summary>
    public VisibilityController GetVisibilityController(GameUIElement.Behaviour behaviour)
    {
        try
        {
            return m_elementControllers.First(x => x.behaviour == behaviour);
        }
        catch (Exception ex)
        {
            ExceptionDebugger.DetectUnsupportedException(ex);
            logger.Error("{0} not found", behaviour);
            return null;
        }
    }

    public void LockElement(GameUIElement.Behaviour behaviour)
    {
        GetVisibilityController(behaviour).Lock();
    }

    public void UnlockElement(GameUIElement.Behaviour behaviour)
    {
        GetVisibilityController(behaviour).Unlock();
    }

    /// <summary>
    /// Forces a group visible for a budget of 5, counted down by CheckTemporaryShowing. A repeat
    /// call on a group that is already forced only resets the budget to 5; forceUnlocked is set
    /// just once, on the first call. Example: calls at budget 5 and again when 2 remains leave 5
    /// remaining.
    /// </summary>
    public void TemporaryShow(GameUIElement.Behaviour behaviour)
    {
        if (temporaryShowing.ContainsKey(behaviour))
        {
            temporaryShowing[behaviour] = 5f;
        }
        else
        {
            var controller = GetVisibilityController(behaviour);
            // forceUnlocked is cleared again by CheckTemporaryShowing when the budget runs out.
            controller.forceUnlocked = true;
            temporaryShowing.Add(behaviour, 5f);
        }
    }

    /// <summary>
    /// The keys are copied to an array first because a Dictionary may not be changed while its key
    /// collection is enumerated. Each pass subtracts one Time.deltaTime. When an entry reaches zero
    /// or less, forceUnlocked is cleared and the entry is removed. LateUpdate calls this only on
    /// even frames, so at a steady 60 fps about 0.0167 is taken every two frames and a budget of 5
    /// lasts about 10 seconds.
    /// </summary>
    void CheckTemporaryShowing()
    {
        GameUIElement.Behaviour[] elements = temporaryShowing.Keys.ToArray();

        for (int i = 0; i < temporaryShowing.Count; i++)
        {
            GameUIElement.Behaviour element = elements[i];
            float time = temporaryShowing[element];
            time -= Time.deltaTime;
            if (time <= 0)
            {
                VisibilityController vc = GetVisibilityController(element);
                vc.forceUnlocked = false;
                temporaryShowing.Remove(element);
            }
            else
            {
                temporaryShowing[element] = time;
            }
        }
    }

    #endregion

    /// <summary>
    /// Counterpart of the deactivation in Awake; Setup calls it once binding is done.
    /// </summary>
    public void Acquire()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Callback given to m_visibilityLocker. It mirrors the lock on the construct button, which is
    /// hidden and restored through its own tempHide and restore rather than through a controller.
    /// </summary>
    void ToggleVisibility()
    {
        if (m_visibilityLocker.isLocked)
        {
            ConstructButton.tempHide();
        }
        else
        {
            ConstructButton.restore();
        }
    }

    /// <summary>
    /// Runs setup that does not need the view model; Setup completes the rest later.
    /// </summary>
    public void Awake()
    {
        // An inactive GameObject gets no LateUpdate, so the visibility pass stays off until Setup
        // calls Acquire. The rest of Awake still runs after this line.
        gameObject.SetActive(false);

        // Must run before any state is entered, because GetVisibilityController searches the
        // controllers built here.
        RetrieveAnimatedButtons();

        //　各ボタンの初期化(Beforeメソッドだと、Mapの初期化と被る) 
        Instance = this;
        // Needs populationRoot assigned in the inspector. The shake animation later offsets from
        // this position.
        m_populationRootDefaultLocalPosition = populationRoot.transform.localPosition;



        // Without a DisplayManager the anchors keep whatever camera they had.
        if(DisplayManager.Instance != null)
        {
            anchors.SetupCamera(DisplayManager.Instance.UICamera);
        }

        // Hidden until ShotGarbage switches it on for a throw.
        trashBox.gameObject.SetActive(false);
    }

    

    /// <summary>
    /// Builds both element tables.
    /// </summary>
    void RetrieveAnimatedButtons()
    {
        // Passing true includes inactive children, so elements hidden at startup still get a
        // controller.
        m_elements = GetComponentsInChildren<GameUIElement>(true);
        // Distinct yields one controller per behaviour even when several elements share it.
        // Example: elements tagged A, A and B give two controllers, and LateUpdate drives both A
        // elements from the same one.
        m_elementControllers = m_elements.Select(x => x.behaviour).Distinct().Select(x => new VisibilityController(x)).ToArray();
    }

    /// <summary>
    /// Applies visibility once per processed frame, after the frame's Update calls.
    /// </summary>
    public void LateUpdate()
    {
        // 飛んできたプレイヤがログインしていない時は表示しない
        if (Session.current.user == null) return;

        // Only even frame counts go on, halving the number of visibility passes; the
        // temporary-show countdown is tied to this rate too.
        if (Time.frameCount % 2 != 0) return;
        CheckTemporaryShowing();

		// The global lock is the request given to every controller. Whether a controller then
		// fires its callback, and with which value, is decided inside
		// VisibilityController.Process.
		bool SetToShow = !visibilityLocker.isLocked;
		foreach (var controller in m_elementControllers)
        {
            // The callback is only given a value when the controller reports a result; it then
            // applies that value to the elements.
            controller.Process(SetToShow, show =>
                {
                    // Applies the decision to each element that carries this controller's
                    // behaviour. The cost per processed frame is controllers times elements.
                    foreach (var component in m_elements) {
                        if (component.behaviour == controller.behaviour) {
                            component.Process(show);
                        }
                    }
                });
        }
    }

    /// <summary>
    /// Hides every active UIObject below this panel. Objects that also carry a GameUIElement are
    /// hidden through Process(false); the rest are closed, passing immediate on.
    /// </summary>
    public void CloseGameUI(bool immediate = false)
    {
        // Called without includeInactive, so only active children are found.
        var uis = GetComponentsInChildren<UIObject>();
        foreach (var ui in uis)
        {
            // Unity's bool conversion skips components whose objects were destroyed.
            if (!ui) continue;
            // Objects with a GameUIElement take the same Process path as LateUpdate.
            var el = ui.GetComponent<GameUIElement>();
            if (el)
            {
                el.Process(false);
            }
            else
            {
                ui.Close(immediate);
            }
        }
    }

    /// <summary>
    /// Reverse of CloseGameUI: it activates each found object, then shows tagged elements through
    /// Process(true) and opens the rest.
    /// </summary>
    public void OpenGameUI(bool immediate = false)
    {
        // The Where filter drops destroyed objects through Unity's bool conversion.
        var uis = GetComponentsInChildren<UIObject>().Where(obj => obj);
        foreach (var ui in uis)
        {
            // Activation comes before Process or Open, so they act on an active object.
            ui.gameObject.SetActive(true);
            var el = ui.GetComponent<GameUIElement>();
            if (el)
            {
                el.Process(true);
            }
            else
            {
                ui.Open(immediate);
            }
        }
    }

    #region UIState

    /// <summary>
    /// Base for all UI modes. A subclass only lists the behaviour tags it hides; EnterImpl locks
    /// their controllers and LeaveImpl unlocks them. The resolved controllers are cached on first
    /// use, so the two calls stay balanced. manager is the owning GameUI.
    /// </summary>
    abstract class GameUIState : LightWeightState<GameUI>
    {
        /// <summary>
        /// Cache of the controllers this state locked. It stays set until Refresh clears it.
        /// </summary>
        VisibilityController[] m_controllers;

        /// <summary>
        /// Iterator listing the hidden tags. Many lists test Session.current flags, and since the
        /// result is cached, those flags count as they were when the state was first entered or
        /// last refreshed.
        /// </summary>
        abstract protected IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl();

        protected GameUIState()
        {
        }

        /// <summary>
        /// Locks each controller in the cached list. A tag listed twice is locked twice, and
        /// LeaveImpl then unlocks it twice.
        /// </summary>
        protected override void EnterImpl()
        {
            foreach (var visibility in GetInvisibles())
            {
                visibility.Lock();
            }
        }

        /// <summary>
        /// Unlocks exactly the cached controllers that EnterImpl locked, even if session flags have
        /// changed since. Subclasses that override it call the base at the end.
        /// </summary>
        protected override void LeaveImpl()
        {
            foreach (var visibility in GetInvisibles())
            {
                visibility.Unlock();
            }
        }

        /// <summary>
        /// Re-evaluates the hidden list after the session changes. The old list is unlocked first,
        /// the cache is then dropped, and the newly computed list is locked. Clearing the cache
        /// before LeaveImpl would unlock a different set than was locked. LeaveImpl is virtual, so
        /// refreshing ActiveSkillViewing also clears invokeBuilding and refreshing
        /// BuyoutSelectViewing also unhighlights the branch.
        /// </summary>
        public virtual void Refresh()
        {
            LeaveImpl();
            m_controllers = null;
            EnterImpl();
        }

        /// <summary>
        /// Resolves tags to controllers only once.
        /// </summary>
        IEnumerable<VisibilityController> GetInvisibles()
        {
            // NotNull drops tags with no controller, for which GetVisibilityController returned
            // null. ToArray stores the result, so the iterator does not run again until Refresh.
            return m_controllers ?? (m_controllers = GetInvisiblesImpl()
                                                     .Select(elm => manager.GetVisibilityController(elm))
                                                     .NotNull()
                                                     .ToArray());
        }
    }

    /// <summary>
    /// Normal own-city mode. Result, storage and buyout controls, the active-skill window, the move
    /// and edit modes, the edit button and the attack controls are hidden in every session. The
    /// checks below add more for multiplayer and pseudo sessions.
    /// </summary>
    class Viewing : GameUIState
    {
        public Viewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;

            // A multiplayer match that is running, not preparing, also hides the people gauge,
            // ranking and map.
            if (Session.current.isMulti && !Session.current.isPreparing)
            {
                yield return GameUIElement.Behaviour.PEOPLE;
                yield return GameUIElement.Behaviour.BTN_RANKING;
                yield return GameUIElement.Behaviour.BTN_MAP;
            }

            // Pseudo sessions hide the gold display, home and shorten-coin buttons.
            if (Session.current.isPseudo)
            {
                yield return GameUIElement.Behaviour.GOLD;
                yield return GameUIElement.Behaviour.BTN_HOME;
                yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            }
            
            // Config is hidden in any multiplayer session, preparing or not.
            if (Session.current.isMulti)
            {
                yield return GameUIElement.Behaviour.BTN_CONFIG;
            }

            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;

            // Shield info is hidden in multiplayer and pseudo sessions and shows only in plain
            // single play.
            if (Session.current.isMulti || Session.current.isPseudo)
            {
                yield return GameUIElement.Behaviour.SHIELD_INFO;
            }

        }
    }

    /// <summary>
    /// Mode for visiting another city. Compared with Viewing it also hides coin, bcoin and the
    /// camera button, and in pseudo sessions it hides only home, so gold can stay visible.
    /// </summary>
    class FriendViewing : GameUIState
    {
        public FriendViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;

            // Coin and bcoin are hidden in every friend view.
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_EDIT;

            if (Session.current.isMulti && !Session.current.isPreparing)
            {
                yield return GameUIElement.Behaviour.PEOPLE;
                yield return GameUIElement.Behaviour.BTN_RANKING;
                yield return GameUIElement.Behaviour.BTN_MAP;
            }

            if (Session.current.isPseudo)
            {
                yield return GameUIElement.Behaviour.BTN_HOME;
            }

            // Attack controls are hidden unless the visited city is a rival's, so attacking stays
            // possible there.
            if( Session.current.isRivalCity == false)
            {
                yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            }

            if (Session.current.isMulti || Session.current.isPseudo)
            {
                yield return GameUIElement.Behaviour.SHIELD_INFO;
            }

            // The camera button is hidden in friend view.
            yield return GameUIElement.Behaviour.BTN_CAMERA;

        }
    }

    /// <summary>
    /// Mode for a multiplayer match that is still preparing. Its list needs no session checks and
    /// hides nearly every control.
    /// </summary>
    class PvpPreparingViewing : GameUIState
    {
        public PvpPreparingViewing() { }

        /// <summary>
        /// Instead of re-locking this list, Refresh lets View pick the mode again from the session
        /// flags. If the match is still preparing, View enters this state again; if not, it moves
        /// on to FriendViewing or Viewing.
        /// </summary>
        public override void Refresh()
        {
            manager.View();
        }

        /// <summary>
        /// BTN_RESULT_BACK is the first tag hidden.
        /// </summary>
        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.PVP_INFO;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.PEOPLE;
            yield return GameUIElement.Behaviour.BTN_RANKING;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }

    /// <summary>
    /// Mode for match results. BTN_RESULT_BACK is not in the list, so the back-from-result button
    /// is one of the few controls that can stay.
    /// </summary>
    class ResultViewing : GameUIState
    {
        public ResultViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.PEOPLE;
            yield return GameUIElement.Behaviour.BTN_RANKING;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.PVP_TIME;
            yield return GameUIElement.Behaviour.PVP_LOG;
            yield return GameUIElement.Behaviour.PVP_INFO;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
            // Chat is hidden except when the app's main state is ResultTeamMultiState. This is
            // tested when the list is first built for this entry.
            if (!(President.App.Main.Instance.GetCurrentState() is President.App.MainStates.ResultTeamMultiState))
            {
                yield return GameUIElement.Behaviour.CHAT_WINDOW;
            }
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
        }
    }

    /// <summary>
    /// Mode for the bet screen. It differs from ResultViewing by also hiding BTN_RESULT_BACK and by
    /// leaving PVP_TIME, PVP_INFO and ATTACK_ELEMENTS out of the list. Chat follows the same
    /// team-result rule.
    /// </summary>
    class BetViewing : GameUIState
    {
        public BetViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.PEOPLE;
            yield return GameUIElement.Behaviour.BTN_RANKING;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.PVP_LOG;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;

            if (!(President.App.Main.Instance.GetCurrentState() is President.App.MainStates.ResultTeamMultiState))
            {
                yield return GameUIElement.Behaviour.CHAT_WINDOW;
            }
        }
    }

    /// <summary>
    /// Building-move mode. MODE_MOVE is missing from the list while MODE_EDIT is present, so the
    /// move-mode elements can show. BTN_CAMERA and the attack controls are hidden.
    /// </summary>
    class Modifying : GameUIState
    {
        public Modifying() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            // In a running multiplayer match, people, ranking, home and storage are hidden as
            // well; outside one they stay available while moving.
            if (Session.current.isMulti && !Session.current.isPreparing)
            {
                yield return GameUIElement.Behaviour.PEOPLE;
                yield return GameUIElement.Behaviour.BTN_RANKING;
                yield return GameUIElement.Behaviour.BTN_HOME;
                yield return GameUIElement.Behaviour.STORAGE;
            }
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;

        }
    }

    /// <summary>
    /// Placement mode. It hides both MODE_MOVE and MODE_EDIT and leaves GOLD, COIN and BCOIN out of
    /// the list, so the currency displays can remain while placing.
    /// </summary>
    class Plotting : GameUIState
    {
        public Plotting() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            if (Session.current.isMulti && !Session.current.isPreparing)
            {
                yield return GameUIElement.Behaviour.PEOPLE;
                yield return GameUIElement.Behaviour.BTN_RANKING;
            }
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }

    /// <summary>
    /// Layout-edit mode. MODE_EDIT is absent, so the edit elements can show; chat and the currency
    /// displays are hidden.
    /// </summary>
    class EditMode : GameUIState
    {
        public EditMode() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
 
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            if (Session.current.isMulti && !Session.current.isPreparing)
            {
                yield return GameUIElement.Behaviour.PEOPLE;
                yield return GameUIElement.Behaviour.BTN_RANKING;
            }

            // The edit button is hidden outside a layout session and stays available during one.
            if(Session.current.isLayouting == false)
            {
                yield return GameUIElement.Behaviour.BTN_EDIT;
            }

            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.CHAT_WINDOW;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }

    /// <summary>
    /// Mode while browsing buyouts. BTN_PVP, BTN_VIEW, PEOPLE, BTN_RANKING, COIN, BCOIN and
    /// BTN_ATTACK are left out, so those can stay visible.
    /// </summary>
    class BuyoutViewing : GameUIState
    {
        public BuyoutViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }

    /// <summary>
    /// Entered by ShowNpcPurchase after the buyout window has been bound. BUYOUT_WINDOW is not in
    /// the list, so the window can show, while its open button BTN_BUYOUT_VIEW is hidden.
    /// </summary>
    class BuyoutSelectViewing : GameUIState
    {
        public BuyoutSelectViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.PEOPLE;
            yield return GameUIElement.Behaviour.BTN_RANKING;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }

        /// <summary>
        /// Removes the highlight from the selected branch before unlocking. Any of the exits shown
        /// here clears it: View after confirm or cancel, ShowInformationButtons, or Refresh. It
        /// reads m_buyoutWindowViewModel, which ShowNpcPurchase must have set.
        /// </summary>
        protected override void LeaveImpl()
        {
            GameUI.Instance.CloseBuyoutWindow();
            base.LeaveImpl();
        }
    }

    /// <summary>
    /// Mode with the chat window open outside a match. Nearly everything is hidden; BTN_PVP,
    /// BTN_VIEW, PEOPLE, BTN_RANKING, THANK_YOU and BTN_ATTACK are left out.
    /// </summary>
    class ChatViewing : GameUIState
    {
        public ChatViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }

    /// <summary>
    /// Chat during a match. It matches ChatViewing but also hides PEOPLE, BTN_RANKING and PVP_LOG,
    /// and leaves THANK_YOU out.
    /// </summary>
    class ChatViewingInPvP : GameUIState
    {
        public ChatViewingInPvP() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.PEOPLE;
            yield return GameUIElement.Behaviour.BTN_RANKING;
            yield return GameUIElement.Behaviour.PVP_LOG;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }
    /// <summary>
    /// Chat on the results screen. It follows ResultViewing but never hides CHAT_WINDOW and leaves
    /// ATTACK_ELEMENTS and BTN_RESULT_BACK out.
    /// </summary>
    class ChatViewingInResult : GameUIState
    {
        public ChatViewingInResult() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.PEOPLE;
            yield return GameUIElement.Behaviour.BTN_RANKING;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.ACTIVESKILL_WINDOW;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.PVP_TIME;
            yield return GameUIElement.Behaviour.PVP_LOG;
            yield return GameUIElement.Behaviour.PVP_INFO;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.GOLD;
            yield return GameUIElement.Behaviour.BTN_HOME;
            yield return GameUIElement.Behaviour.COIN;
            yield return GameUIElement.Behaviour.BCOIN;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }
    }

    /// <summary>
    /// Mode showing the active-skill window for one building. ACTIVESKILL_WINDOW is absent from the
    /// list; SetUp binds it after Enter.
    /// </summary>
    class ActiveSkillViewing : GameUIState
    {
        /// <summary>
        /// Building whose skill the window was opened for. Set by SetUp and cleared on leave or
        /// Refresh.
        /// </summary>
        private BuildingModel m_invokeBuilding;
        public BuildingModel invokeBuilding {
            get { return m_invokeBuilding; }
        }

        public ActiveSkillViewing() { }

        protected override IEnumerable<GameUIElement.Behaviour> GetInvisiblesImpl()
        {
            yield return GameUIElement.Behaviour.BTN_RESULT_BACK;
            yield return GameUIElement.Behaviour.BTN_BUILD;
            yield return GameUIElement.Behaviour.EXTEND;
            yield return GameUIElement.Behaviour.BTN_HELP_PVP;
            yield return GameUIElement.Behaviour.BTN_MISSION;
            yield return GameUIElement.Behaviour.BTN_ITEM;
            yield return GameUIElement.Behaviour.BTN_EDIT;
            yield return GameUIElement.Behaviour.BTN_CONFIG;
            yield return GameUIElement.Behaviour.STORAGE;
            yield return GameUIElement.Behaviour.BTN_PRESENT;
            yield return GameUIElement.Behaviour.BTN_SHORTEN_COIN;
            yield return GameUIElement.Behaviour.BTN_MAP;
            yield return GameUIElement.Behaviour.BTN_BUYOUT_VIEW;
            yield return GameUIElement.Behaviour.BTN_PVP;
            yield return GameUIElement.Behaviour.BTN_VIEW;
            yield return GameUIElement.Behaviour.BTN_SLIDE;
            yield return GameUIElement.Behaviour.BUYOUT_WINDOW;
            yield return GameUIElement.Behaviour.MODE_MOVE;
            yield return GameUIElement.Behaviour.MODE_EDIT;
            yield return GameUIElement.Behaviour.BTN_PICTURE;
            yield return GameUIElement.Behaviour.THANK_YOU;
            yield return GameUIElement.Behaviour.BTN_HOME;
            if (Session.current.isMulti && !Session.current.isPreparing)
            {
                yield return GameUIElement.Behaviour.PEOPLE;
                yield return GameUIElement.Behaviour.BTN_RANKING;
            }

            yield return GameUIElement.Behaviour.BTN_CAMERA;
            yield return GameUIElement.Behaviour.CHAT_WINDOW;
            yield return GameUIElement.Behaviour.ATTACK_ELEMENTS;
            yield return GameUIElement.Behaviour.BTN_ATTACK;
            yield return GameUIElement.Behaviour.SHIELD_INFO;
        }

        /// <summary>
        /// Called by ActiveSkillView right after Enter, so EnterImpl has already locked the hidden
        /// groups.
        /// </summary>
        public void SetUp(BuildingModel selectBuilding, GameUIElement[] elements, Action use, Action cancel)
        {
            m_invokeBuilding = selectBuilding;
            // Requires at least one element tagged ACTIVESKILL_WINDOW; the binding below
            // dereferences el.
            var el = elements.FirstOrDefault(x => x.behaviour == GameUIElement.Behaviour.ACTIVESKILL_WINDOW);

            // The lambdas call use and cancel only when the window raises the events, so the
            // caller's actions run at click time.
            var vm = new ActiveSkillWindowViewModel(manager.viewModel, selectBuilding);
            vm.OnUse += () => use();
            vm.OnCancel += () => cancel();


            
            // Assigning the view model to the element's BindingContext is what fills the window.
            el.GetComponent<Binders.BindingContext>().viewModel = vm;
        }

        /// <summary>
        /// Clears the building before the base unlock, so invokeBuilding is null once the mode has
        /// been left.
        /// </summary>
        protected override void LeaveImpl()
        {
            m_invokeBuilding = null;
            base.LeaveImpl();
        }
    }

    /// <summary>
    /// Re-evaluates the current mode's hidden list, e.g. after session flags change. It needs a
    /// mode to have been entered; otherwise m is null.
    /// </summary>
    public void Refresh()
    {
        var m = this.GetCurrentLState() as GameUIState;
        m.Refresh();
    }

    /// <summary>
    /// True in plain Viewing, and also whenever a multiplayer match is preparing or a friend view
    /// is active, whichever state is current.
    /// </summary>
    public bool IsNormal()
    {
        return this.GetCurrentLState() is Viewing
            || (Session.current.isMulti && Session.current.isPreparing)
            || Session.current.isFriendView;
    }

    /// <summary>
    /// Picks the normal mode by precedence: preparing match first, then friend view, otherwise
    /// Viewing. Example: a friend view during a preparing match enters PvpPreparingViewing.
    /// </summary>
    public void View()
    {
        if (Session.current.isMulti && Session.current.isPreparing)
        {
            this.LState().Enter<PvpPreparingViewing>();
        }
        else if (Session.current.isFriendView)
        {
            this.LState().Enter<FriendViewing>();
        }
        else
        {
            this.LState().Enter<Viewing>();
        }
    }

    /// <summary>
    /// The single-line methods below each enter their mode; leaving the previous one is up to
    /// LState.
    /// </summary>
    public void ResultView() { this.LState().Enter<ResultViewing>(); }

    public void BetView() { this.LState().Enter<BetViewing>(); }

    public void Modify() { this.LState().Enter<Modifying>(); }

    public void Edit() { this.LState().Enter<EditMode>(); }

    public void Plot() { this.LState().Enter<Plotting>(); }

    public void BuyoutView() { this.LState().Enter<BuyoutViewing>(); }

    public void BuyoutSelect() { this.LState().Enter<BuyoutSelectViewing>(); }

    public void ChatView() { this.LState().Enter<ChatViewing>(); }

    public void ChatViewInPvP() { this.LState().Enter<ChatViewingInPvP>(); }

    public void ChatViewInResult() { this.LState().Enter<ChatViewingInResult>(); }

    /// <summary>
    /// Enter returns the entered state, so SetUp configures that instance; its EnterImpl lock pass
    /// has already run.
    /// </summary>
    public void ActiveSkillView(BuildingModel selected, Action use, Action cancel)
    {
        this.LState().Enter<ActiveSkillViewing>().SetUp(selected, m_elements, use, cancel);
    }

    #endregion

    /// <summary>
    /// Spawns a trail object under this UI and sends it towards the population counter. The target
    /// depends on the session mode, and it falls back to the own population icon when nothing
    /// better is found.
    /// </summary>
    public void CreatePopulationSphere(int value, Vector3 startPos, Action onComplete)
    {
        PopulationSphere sphere = ((GameObject)GameObject.Instantiate(Resources.Load("UI/PopulationNumberTrail"))).GetComponent<PopulationSphere>();
		
		sphere.transform.parent = this.transform;
		sphere.transform.localScale = Vector3.one;

		// Default target for single play, and the fallback for the cases below.
		Transform target = this.populationIcon.transform;
		// In multiplayer the sphere flies to the player's team marker or rank row instead.
		if(Session.current.isMulti)
		{
			//リーグ戦の場合は、個人データの代わりにチーム色になる
			if(Session.current.isTeamMulti)
			{
				// Example: team number 1 selects the second id; a missing marker leaves the icon
				// as the target.
				string id = s_teamIds[Session.current.GetTeamNumber(Session.current.user)];
				var marker = TransformMarker.Retrieve(id);
				if(marker != null)
				{
					target = marker.transform;
				}
			}
			else
			{
				// In non-team multiplayer the player's row in the PvP rank list is the target, if
				// the row exists.
				var tab = multiUI.PvPRankList.SearchTab(Session.current.user);
				if(tab != null)
				{
					target = tab.PeopleNumber.transform;
				}
			}
		}		
        // The anchor camera is passed on with the target.
        sphere.Setup(value, startPos, target, this.populationAnchor.AnchorCamera, onComplete);
    }

    /// <summary>
    /// Plays the population gauge reaction for a change of value.
    /// </summary>
    public void PlayPopulationEffect(int value)
    {
		// Returns at once in multiplayer sessions.
		if (Session.current.isMulti) return;
		
        // Stops any earlier run so two tweens never drive the root at once.
        iTween.StopByName(base.gameObject, "PopulationColorAnim");
        // Resets a leftover shake offset so the new effect starts from the rest position.
        this.populationRoot.transform.localPosition = m_populationRootDefaultLocalPosition;
        m_currentPopulationAnimeValue = value;
        // Tweens 0 to 1 over 0.5 s. iTween calls the update and complete handlers by method name,
        // so OnUpdatePopulationEffect and OnCompletePopulationEffect must keep these names.
        iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
        {
            "name",
            "PopulationColorAnim",
            "from",
            0f,
            "to",
            1f,
            "time",
            0.5f,
            "onupdate",
            "OnUpdatePopulationEffect",
            "oncomplete",
            "OnCompletePopulationEffect"
        }));
        // 減少ならふるえる
        if (m_currentPopulationAnimeValue < 0)
        {
            DrawPopulationInfo(m_currentPopulationAnimeValue);
        }
    }

    /// <summary>
    /// Instantiates a floating number under the population icon. It jitters by a random offset in
    /// [-5, 5] on x and y, so repeated numbers do not stack exactly.
    /// </summary>
    public void DrawPopulationInfo(int value)
    {
        UI_NumberEffect effect = ((GameObject)GameObject.Instantiate(Resources.Load("UI/UI_NumberEffect"))).GetComponent<UI_NumberEffect>();
        effect.transform.parent = populationIcon.transform;
        // Random.Range with floats can return either end, so each offset lies in [-5, 5].
        effect.transform.localPosition = Vector3.zero + new Vector3(UnityEngine.Random.Range(-5f, 5f), UnityEngine.Random.Range(-5f, 5f), 0);
        effect.transform.localScale = Vector3.one;
        UI_NumberEffect.MoveType moveType = UI_NumberEffect.MoveType.Jump;
        // Green for zero or positive values and red for negative ones; the move type is Jump in
        // both cases.
        Color color = Color.green;
        if (value < 0)
        {
            moveType = UI_NumberEffect.MoveType.Jump;
            color = Color.red;
        }
        effect.Setup(value, moveType, color);
    }

    /// <summary>
    /// Tween update for the population effect; value runs from 0 to 1.
    /// </summary>
    protected void OnUpdatePopulationEffect(float value)
    {
        // 増加だったら膨らむ
        if (m_currentPopulationAnimeValue >= 0)
        {
            // Swell curve: s = sin(value x 180 degrees), then r = 1 - (1 - s)^4, and the y scale
            // is lerped from 1.0 to 1.2. Example: value 0.5 gives s = 1, r = 1 and a scale of 1.2.
            // Value 0.25 gives s of about 0.707 and r of about 0.993, so the swell rises fast and
            // holds near the peak. At 0 and 1 the scale is 1.0, so no reset is needed afterwards.
            float rad = Mathf.Sin(value * 180.0f * Mathf.Deg2Rad);
            rad = (1.0f - rad) * (1.0f - rad) * (1.0f - rad) * (1.0f - rad);
            rad = 1.0f - rad;
            this.populationRoot.transform.localScale = new Vector3(1.0f, Mathf.Lerp(1.0f, 1.2f, rad), 1.0f);
        }
        // Shake: the x offset is (1 - value) x 3, with the sign flipped on every update; it starts
        // at -3 and shrinks to 0 at the end.
        if (m_currentPopulationAnimeValue < 0)
        {
            this.populationRoot.transform.localPosition = m_populationRootDefaultLocalPosition + new Vector3((1.0f - value) * 3.0f, 0f, 0f) * (m_isLeftPopulationShake == false ? -1.0f : 1.0f);
            m_isLeftPopulationShake = !m_isLeftPopulationShake;
        }
        // Refreshes the bar on every tick, which needs viewModel bound through Setup.
        this.m_peopleBar.UpdatePopulation(viewModel.currentPeople);
	}
	
	/// <summary>
	/// Recomputes the current user's population from their buildings, then reinitialises the bar
	/// from the view model. It needs Setup to have bound the view model.
	/// </summary>
	public void ResetPopulation()
	{
		facade.currentUser.population.Calculate(facade.currentUser, facade.currentUser.buildings);
		
		this.m_peopleBar.Initialize(viewModel.level, viewModel.currentPeople);
	}
	

	
    /// <summary>
    /// Tween end: puts the root back in place and resets the icon and gauge colours to white.
    /// Missing parts are skipped.
    /// </summary>
    protected void OnCompletePopulationEffect()
    {
        this.populationRoot.transform.localPosition = m_populationRootDefaultLocalPosition;
        if (populationIcon != null) populationIcon.color = Color.white;
        if (populationProgressGauge != null) populationProgressGauge.color = Color.white;
    }

    /// <summary>
    /// Spawns a garbage throw carrying the given texture and hands it to the trash box.
    /// </summary>
    public void ShotGarbage(Texture2D tex, Vector3 pos)
    {
        ThrowGarbage shot = ((GameObject)GameObject.Instantiate(Resources.Load("Common/ThrowGarbage"))).GetComponent<ThrowGarbage>();
        // The position is set before parenting; Unity's parent setter keeps world position, so pos
        // stays in world space. Rotation and scale are then reset in local space.
        shot.transform.position = pos;
        shot.transform.parent = Instance.transform;
        shot.transform.localRotation = Quaternion.identity;
        shot.transform.localScale = Vector3.one;
        var meshObj = shot.GetComponentInChildren<MeshRenderer>();
        if (meshObj != null)
        {
            meshObj.material.mainTexture = tex;
        }

        // The trash box is activated before the request, since Awake leaves it inactive.
        trashBox.gameObject.SetActive(true);
        trashBox.RequestThrowGarbage(shot);
    }

    /// <summary>
    /// Spawns a capture effect, parented like ShotGarbage, and gives it the original pos.
    /// </summary>
    public void CaptureMob(Texture2D tex, Vector3 pos, Action onComplete)
    {
        AnimalCapture capture = ((GameObject)GameObject.Instantiate(Resources.Load("Common/AnimalCapture"))).GetComponent<AnimalCapture>();
        // Starts 1000 units along -z from pos; Setup still receives the unshifted pos.
        capture.transform.position = pos + Vector3.back*1000.0f;
        capture.transform.parent = Instance.transform;
        capture.transform.localRotation = Quaternion.identity;
        capture.transform.localScale = Vector3.one;

        capture.Setup(pos, onComplete, tex);
    }

    /// <summary>
    /// Flashes the gold value from col back to white over 0.5 s. A new call stops the running flash
    /// first, so the newest colour wins.
    /// </summary>
    public void FlashGoldInfo(Color col)
    {
        iTween.StopByName(base.gameObject, "GoldColorAnim");
        m_goldAnimColor = col;
        iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
        {
            "name",
            "GoldColorAnim",
            "from",
            0f,
            "to",
            1f,
            "time",
            0.5f,
            "onupdate",
            "OnUpdateGoldColor",
        }));
    }

    /// <summary>
    /// Example: at value 0.5 the text is halfway between the flash colour and white. Nothing
    /// happens if the text mesh is unassigned.
    /// </summary>
    protected void OnUpdateGoldColor(float value)
    {
        if (this.goldCurrentValue != null)
        {
            goldCurrentValue.color = Color.Lerp(m_goldAnimColor, Color.white, value);
        }
    }

    #region Birth

    /// <summary>
    /// Starts the birthday flow: description, then the birth input, then confirmation and the
    /// server call. Each closing path raises OnBirthFinished.
    /// </summary>
    public void ShowBirthDescriptionPanel(Panels panels)
    {
        var vm = new BirthDescViewModel();
        var panel = panels.Show<BirthSettingDescriptionPanel>("BirthDescriptionPanel", vm);
        // Next opens the birth panel before hiding the description, so one of them is on screen at
        // all times.
        vm.OnNext = () =>
        {
            ShowBirthPanel(panels);
            panel.Hide();
        };
        vm.OnClose = () =>
        {
            panel.Hide();
            OnBirthFinished.SafeInvoke();
        };
    }

    /// <summary>
    /// Second step of the birthday flow: the user enters year and month.
    /// </summary>
    private void ShowBirthPanel(Panels panels)
    {
        var vm = new BirthViewModel(false);
        var panel = panels.Show<BirthPanel>("BirthPanel", vm);
        // Prefills the input with BirthModel.defaultBirthday.
        panel.Set(BirthModel.defaultBirthday);
        vm.OnClose = () =>
        {
            panel.Hide();
            OnBirthFinished.SafeInvoke();
        };
        vm.OnNext = () =>
        {
            // A year or month of 0 shows an alert and keeps the panel open; only a full date moves
            // on.
            if (panel.year == 0 || panel.month == 0)
            {
                ShowAlertDialog(GameString.GetString(Message.Common_msg.PASSPORT_FAILD_INVALID_BIRTHDAY), () => { });
                return;
            }
            ShowBirthConfirmPanel(panels, panel);
        };
    }

    /// <summary>
    /// Final step: stores the date and asks the server to save it.
    /// </summary>
    private void ShowBirthConfirmPanel(Panels panels, BirthPanel parent)
    {
        int year = parent.year;
        int month = parent.month;
        // The session user already gets the date, as the 1st of the chosen month, before
        // confirming. Closing the confirm panel does not undo it.
        Session.current.user.birth.birthday = new DateTime(year, month, 1);

        var vm = new VisitorConfirmViewModel();
        var panel = panels.Show<VisitorConfirmPanel>("BirthConfirmPanel", vm);
        vm.OnNext = () =>
        {
            var api = new President.Models.Apis.SetBirthDay(year, month);
            // On success the server's birth data replaces the local one, the login user model is
            // updated, both panels close and OnBirthFinished is raised.
            api.Request((error, birth) =>
            {
                if (error.hasError)
                {
                    // On error the alert's OK hides only the birth panel. The confirm panel stays,
                    // and this path does not raise OnBirthFinished.
                    ShowAlertDialog(error.message, () => parent.Hide());
                    return;
                }
                Session.current.user.birth = birth;
                President.App.Main.Instance.UpdateLoginUserModel(Session.current.user);
                panel.Hide();
                parent.Hide();
                OnBirthFinished.SafeInvoke();
            });
        };
        vm.OnClose = () =>
        {
            panel.Hide();
            OnBirthFinished.SafeInvoke();
        };
    }

    #endregion

    #region Buyout

    /// <summary>
    /// Opens the buyout window for the building selected in GridInput.
    /// </summary>
    public void ShowNpcPurchase()
    {
        Building target = GridInput.Instance.selectedBuilding;
        // A building marked as a promotion material is replaced by its base promotion building, so
        // the buyout targets that building.
        if (target.buildingModel.toBePromotedAsMaterial)
        {
            target = facade.Retrieve(target.buildingModel.basePromotionModel);
        }
        // Does nothing when the current user cannot buy this building out.
        if (!target.buildingModel.IsPossibleToBuyout(facade.currentUser)) return;

        // The first element tagged BUYOUT_WINDOW receives a new view model wired to the four
        // buttons. The camera is then focused on the target and the target highlighted, and the
        // buyout-select mode hides the other controls.
        var window = m_elements.Where(x => x.behaviour == GameUIElement.Behaviour.BUYOUT_WINDOW).FirstOrDefault();
        m_buyoutWindowViewModel = new BuyoutWindowViewModel(target.buildingModel, facade.currentUser);
        m_buyoutWindowViewModel.OnYes += StartBuyout;
        m_buyoutWindowViewModel.OnNo += CloseBuyout;
        m_buyoutWindowViewModel.OnLeft += BeforeBranch;
        m_buyoutWindowViewModel.OnRight += AfterBranch;
        window.GetComponent<Binders.BindingContext>().viewModel = m_buyoutWindowViewModel;
        FocusBranch(target.buildingModel);
        LightUpBranch(target.buildingModel);
        BuyoutSelect();
    }

    /// <summary>
    /// Confirm handler of the buyout window.
    /// </summary>
    private void StartBuyout()
    {
        PriceModel price = m_buyoutWindowViewModel.price;
        TimeSpan buyoutTime = m_buyoutWindowViewModel.targetBuilding.GetBuyoutTime(facade.currentUser);
        // PayableResult is tested as a condition: true when payable; otherwise it carries the
        // reason shown by ShowInsufficient, and the window stays open.
        PayableResult payCheck = facade.currentUser.IsPayable(price);
        if (payCheck)
        {
            // With buyout by user, only the target is sent; otherwise the branch selected in the
            // window is sent too. IsBuyout rolls the success flag before either call.
            if (Session.current.areaSetting.buyoutByUser)
            {
                facade.currentUser.BuyoutByUser(m_buyoutWindowViewModel.targetBuilding, IsBuyout(), (int)price.coin, buyoutTime);
            }
            else
            {
                facade.currentUser.Buyout(m_buyoutWindowViewModel.targetBuilding, m_buyoutWindowViewModel.selectBranch, IsBuyout(), (int)price.coin, buyoutTime);
            }
            // View leaves BuyoutSelectViewing, whose LeaveImpl reads the selected branch, so the
            // view model is disposed only after View has returned.
            m_buyoutWindowViewModel.OnNo -= CloseBuyout;
            View();
            m_buyoutWindowViewModel.Dispose();
        }
        else
        {
            ShowInsufficient(payCheck);
        }
    }

    /// <summary>
    /// Cancel handler: the same exit sequence as StartBuyout, without paying.
    /// </summary>
    private void CloseBuyout()
    {
        m_buyoutWindowViewModel.OnNo -= CloseBuyout;
        View();
        m_buyoutWindowViewModel.Dispose();
    }

    /// <summary>
    /// Moves the selection to the previous branch. The old branch is unhighlighted before the index
    /// changes, because selectBranch is read again afterwards to reach the new one. SetDirty
    /// refreshes the window; index limits are left to the view model.
    /// </summary>
    private void BeforeBranch()
    {
        LightOffBranch(m_buyoutWindowViewModel.selectBranch);
        m_buyoutWindowViewModel.selectBranchNumber--;
        LightUpBranch(m_buyoutWindowViewModel.selectBranch);
        FocusBranch(m_buyoutWindowViewModel.selectBranch);
        m_buyoutWindowViewModel.SetDirty();
    }

    private void AfterBranch()
    {
        LightOffBranch(m_buyoutWindowViewModel.selectBranch);
        m_buyoutWindowViewModel.selectBranchNumber++;
        LightUpBranch(m_buyoutWindowViewModel.selectBranch);
        FocusBranch(m_buyoutWindowViewModel.selectBranch);
        m_buyoutWindowViewModel.SetDirty();
    }

    /// <summary>
    /// This helper and the two after it find the grid Building whose model is branch by a linear
    /// search, and do nothing when none matches.
    /// </summary>
    private void FocusBranch(BuildingModel branch)
    {
        Building building = facade.buildings.Where(x => x.buildingModel == branch).FirstOrDefault();
        if (building == null) return;
        GridCamera.Instance.MoveTo(building);
    }

    private void LightUpBranch(BuildingModel branch)
    {
        Building building = facade.buildings.Where(x => x.buildingModel == branch).FirstOrDefault();
        if (building == null) return;
        building.selected = true;
    }

    private void LightOffBranch(BuildingModel branch)
    {
        Building building = facade.buildings.Where(x => x.buildingModel == branch).FirstOrDefault();
        if (building == null) return;
        building.selected = false;
    }

    private void CloseBuyoutWindow()
    {
        LightOffBranch(m_buyoutWindowViewModel.selectBranch);
    }

    /// <summary>
    /// Decides whether the buyout succeeds.
    /// </summary>
    private bool IsBuyout()
    {
        // When FORCE_BUYOUT_SUCCESS is not available, the result is true without a roll.
        if (!facade.features[FeatureType.FORCE_BUYOUT_SUCCESS].isAvailable) return true;
        // Otherwise a uniform draw in [0, 1] succeeds when it is at most currentRate / 100.
        // Example: a rate of 30 gives 0.3, so a draw of 0.25 succeeds and 0.4 fails.
        if (UnityEngine.Random.Range(0f, 1f) <= m_buyoutWindowViewModel.currentRate / 100f) return true;
        return false;
    }

    #endregion

    #region InformationButtons

    /// <summary>
    /// Adds at most one level-up key to show. The keys ending in 2 are chosen when the user can
    /// afford the step (and, for upgrade, when it is executable).
    /// </summary>
    private void TryShowLevelUpButtons(List<string> show, BuildingModel buildingModel)
    {
        // A building in broken-restore state gets no level-up key.
        if (buildingModel.IsBrokenRestore(false)) return;

        PromotionContext promotion = buildingModel.promotionContext;
        if (promotion != null)
        {
            // Promotions show nothing in pseudo sessions or when the promotion level is above the
            // user's. Example: user level 10 and promotion level 12 add nothing.
            if (!Session.current.isPseudo && !(buildingModel.promotionContext.promotion.level > facade.currentUser.level))
            {
                show.Add(promotion.executable && facade.currentUser.IsPayable(promotion.promotion) ? "upgrade2" : "upgrade");
            }
        }
        else
        {
            // Without a promotion, a plain level-up is offered when a next level exists, outside
            // pseudo sessions, except for the head building in non-team multiplayer.
            bool isHead = buildingModel.IsHead() && (Session.current.isMulti && !Session.current.isTeamMulti);
            BuildingParameterDef next = buildingModel.buildingParam.GetNext();
            if (next != null && !isHead && !Session.current.isPseudo)
            {
                show.Add(facade.currentUser.IsPayable(next.levelUpPrice) ? "levelup2" : "levelup");
            }
        }
    }

    /// <summary>
    /// True when finishing the building's current work right now would cost no gold. It works out
    /// the remaining time of the product, generated item or coin timer, in that order of checks,
    /// and prices it with TimeBoostGold. A null building gives false; a building with none of the
    /// three is priced at zero remaining time.
    /// </summary>
    public bool isDiamondZero(Building targetBuilding)
    {
        if (targetBuilding == null) return false;

        BuildingModel model = targetBuilding.buildingModel;
        TimeSpan remain = TimeSpan.Zero;
        if (model.HasProductItem())
        {
            ProductItemModel product = model.productItem;
            DateTime startedAt = product.GetStartedAt(model);
            // Real elapsed time since the product started, scaled with Mul by speedForProduce and
            // truncated to whole seconds; remain is the first item's duration minus it.
            int elapsed = (int)(TimeProvider.time - startedAt).Mul(model.speedForProduce).TotalSeconds;
            double total = product.GetItem(0).time.TotalSeconds;
            remain = TimeSpan.FromSeconds(total - elapsed);
        }
        else if (model.HasGenerateItem())
        {
            // Generated items use the model's own elapsed production time.
            TimeSpan elapsed = model.timeElapsedForProduce;
            remain = (TimeSpan)model.GetGenerateItem().time - elapsed;
        }
        else if (model.CanProduceCoin())
        {
            // Coin timer: remain = increaseTime - (now - collectedAt). Example: a 60-minute timer
            // collected 20 minutes ago leaves 40 minutes.
            TimeSpan elapsed = TimeProvider.time - model.collectedAt;
            Debug.Log(model.increaseTime);
            remain = model.increaseTime - elapsed;
        }
        // The gold price is cast to int, so any fraction below 1 counts as zero.
        return (int)PriceModel.TimeBoostGold(remain).gold <= 0;
    }

    /// <summary>
    /// Builds the context buttons for the last selected building: a show list of keys and a
    /// disabled list, passed together to InformationButtons. The keys used are move, storage,
    /// complete, full, upgrade, upgrade2, levelup, levelup2, buyout and stop, plus one empty
    /// string.
    /// </summary>
    public void ShowInformationButtons()
    {
        Building building = GridInput.Instance.lastSelectedBuilding;
        // Nothing is shown for no selection or for an object that is not an actual building.
        if (building == null || building.isNotActualBuilding) return;

        // Like ShowNpcPurchase, a promotion material is swapped for its base building.
        if (building.buildingModel.toBePromotedAsMaterial)
        {
            building = facade.Retrieve(building.buildingModel.basePromotionModel);
        }

        // Leaving buyout selection first lets its LeaveImpl unhighlight the branch before the
        // buttons change.
        if (m_stateHolder.state is BuyoutSelectViewing)
        {
            View();
        }

        // A waterway that cannot be removed shows an alert and plays the error sound. The method
        // still carries on and shows the buttons.
        if (building.buildingModel.isWaterway)
        {
            CheckPlacableResult removable = building.buildingModel.parent.IsRemovable(building.buildingModel);
            if (!removable)
            {
                Singleton<AlertLog>.I.AddMessage(removable.GetMsg());
                Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0f, false);
            }
        }

        // Bet sessions show no buttons. The call still goes through _ShowInformationButtons, so
        // the current buttons hide.
        if (Session.current.isBet)
        {
            _ShowInformationButtons(Enumerable.Empty<string>(), Enumerable.Empty<string>());
            return;
        }

        List<string> show = new List<string>();
        List<string> disabled = new List<string>();
        bool isStopping = false;
        BuildingModel model = building.buildingModel;
        // Moveable by definition, or pretending to be.
        bool moveable = model.def.isMoveable || building.pretendMoveable;

        // No keys are added for promotion materials or during friend view, so only the disabled
        // rules below apply.
        if (!model.toBePromotedAsMaterial && !facade.session.isFriendView)
        {
            // During a layout session only the player's own buildings get move and storage.
            if (Session.current.isLayouting)
            {
                if (model.user.IsSameUser(facade.currentUser))
                {
                    if (moveable) show.Add("move");
                    if (model.def.isStorable) show.Add("storage");
                }
            }
            else if (model.user.IsSameUser(facade.currentUser))
            {
                // A building under promotion gets complete when isPromotionCompletable is false,
                // and move when moveable.
                if (model.toBePromoted)
                {
                    if (!model.isPromotionCompletable) show.Add("complete");
                    if (moveable) show.Add("move");
                }
                else if (model.completed)
                {
                    // full appears only for a boost item whose finish-now price is above zero;
                    // storage also needs the edit button to be unlocked for this user.
                    if (model.isBoostItem && !isDiamondZero(building)) show.Add("full");
                    if (moveable) show.Add("move");
                    // A building still under construction, the else below, gets complete and move.
                    if (model.def.isStorable && facade.currentUser.IsUnlockGUIElement(GameUIElement.Behaviour.BTN_EDIT)) show.Add("storage");
                    TryShowLevelUpButtons(show, model);
                }
                else
                {
                    show.Add("complete");
                    if (moveable) show.Add("move");
                }
            }
            else if (model.user.IsSameTeam(facade.currentUser))
            {
                // Teammates' completed buildings can offer full. Level-up keys are offered only
                // for shared buildings not under promotion.
                if (model.completed)
                {
                    if (model.isBoostItem && !isDiamondZero(building)) show.Add("full");
                    if (model.def.shared && !model.toBePromoted) TryShowLevelUpButtons(show, model);
                }
            }
            else if (!building.model.def.isReleasable)
            {
                if (Session.current.isMulti)
                {
                    // In team multiplayer, a pretend-moveable building whose owner id is 0 can be
                    // moved by anyone.
                    if (Session.current.isTeamMulti && building.pretendMoveable && model.user.id == 0)
                    {
                        show.Add("move");
                    }

                    // With no buyout record the key is buyout. With a record, stop appears when
                    // the current user, or with supplier-based buyouts any of the user's
                    // suppliers, owns it; otherwise buyout again.
                    BuyoutBuildingModel buyoutModel = Session.current.buyouts.GetLatestBuyoutModel(model);
                    if (buyoutModel == null)
                    {
                        show.Add("buyout");
                    }
                    else
                    {
                        bool owned;
                        if (Session.current.areaSetting.buyoutByUser)
                        {
                            owned = buyoutModel.IsOwned(facade.currentUser);
                        }
                        else
                        {
                            // Without buyout by user, ownership counts when any of the current
                            // user's buyout suppliers owns the record.
                            owned = facade.currentUser.buildings.buyoutSuppliers[facade.currentUser].Any(x => buyoutModel.IsOwned(x));
                        }

                        if (!owned)
                        {
                            show.Add("buyout");
                        }
                        else
                        {
                            show.Add("stop");
                            isStopping = true;
                        }
                    }
                }
                if (model.IsUpgradeable(facade.currentUser)) show.Add("upgrade");
            }
            else
            {
                // Releasable buildings of others get one empty-string key.
                show.Add(string.Empty);
            }
        }

        // Disabled rules are added whatever went into show. Duplicates are allowed, e.g. move can
        // be added here and again by the feature check.
        if (!building.isMoveable && !building.pretendMoveable) disabled.Add("move");
        if (!model.IsPossibleToBuyout(facade.currentUser)) disabled.Add("buyout");
        if (!model.isBoostable) disabled.Add("full");
        if (!model.hasEnoughResource) disabled.Add("full");
        if (!model.IsStorable(facade.currentUser)) disabled.Add("storage");
        if (model.IsBrokenRestore(false)) disabled.Add("upgrade");
        // A happening effect or a broken-restore state clears every shown key.
        if (model.hasHappeningEffect) show.Clear();
        if (model.IsBrokenRestore(true)) show.Clear();

        // While the building is a buyout target or being bought out, disabled becomes the show
        // list itself, so every shown key is disabled, unless this user is the one holding it and
        // sees stop.
        if (Session.current.buyouts.IsTargeting(model) || Session.current.buyouts.IsBuyouting(model))
        {
            if (!isStopping) disabled = show;
        }

        // Feature switches disable single keys; pseudo sessions also disable storage, full and
        // complete.
        Features features = GridFacade.Instance.features;
        if (!(bool)features[FeatureType.MOVE_BUILDING]) disabled.Add("move");
        if (!(bool)features[FeatureType.CANCEL_COMPLETE_BUILDING]) disabled.Add("stop");
        // The bool casts read each feature's availability flag through its conversion.
        if (!(bool)features[FeatureType.STORAGE_BUILDING] || Session.current.isPseudo) disabled.Add("storage");
        if (!(bool)features[FeatureType.SHORTAGE_COLLECT] || Session.current.isPseudo) disabled.Add("full");
        if (!(bool)features[FeatureType.COMPLETE_BUILDING] || Session.current.isPseudo) disabled.Add("complete");
        if (!(bool)features[FeatureType.LEVELUP_BUILDING])
        {
            disabled.Add("levelup");
            disabled.Add("levelup2");
        }

        _ShowInformationButtons(show, disabled);
    }

    /// <summary>
    /// Waits until the current buttons finish hiding, then sets and shows the new ones. ToArray
    /// runs inside the callback, so the lists are read at that time, not when queued.
    /// </summary>
    private void _ShowInformationButtons(IEnumerable<string> show, IEnumerable<string> disabled)
    {
        InformationButtons.AfterHide(() =>
        {
            InformationButtons.Set(show.ToArray(), disabled.ToArray());
            InformationButtons.Show();
        });
    }

    public void HideInformationButtons()
    {
        InformationButtons.Hide();
    }

    #endregion

#region ButtonSchedule

    /// <summary>
    /// The five Schedule methods only store a target; it takes effect at the next ShowBuild and is
    /// then cleared.
    /// </summary>
    public void ScheduleShowBuilding(BuildingDef building)
    {
        m_scheduledBuilding = building;
    }

    public void ScheduleShowItem(IStoreDef item)
    {
        m_scheduledItem = item;
    }

    public void ScheduleStoreCategory(StoreCategoryGroupDef category)
    {
        m_scheduledCategory = category;
    }

    public void ScheduleShowGacha(int gachaId)
    {
        m_scheduledGacha = gachaId;
    }

    public void ScheduleShowIndex(int index)
    {
        m_scheduledMenuIndex = index;
    }

#endregion

    /// <summary>
    /// Shortcuts that read the singletons again on every access rather than caching them.
    /// </summary>
    protected PanelManager panelManager
    {
        get { return PanelManager.Instance; }
    }

    static GridFacade facade
    {
        get { return GridFacade.Instance; }
    }

    #region parts
    /// <summary>
    /// ショートカット用ボタンの生成
    /// </summary>
    // ポップアップ系
    public PanelBuild ShowBuild()
    {
        // Opens BuildPanel and applies at most one pending schedule when the panel raises
        // PanelShowing.
        PanelBuild panel = panelManager.Show<PanelBuild>("BuildPanel");

        if (m_scheduledBuilding != null)
        {
            // The target is copied into a local before the field is cleared. The lambda runs later
            // and captures the local, and clearing the field now means the target is used only
            // once.
            var building = m_scheduledBuilding;
            panel.PanelShowing += () => panel.ShowBuilding(building);
            m_scheduledBuilding = null;
        }
        else if (m_scheduledItem != null)
        {
            var item = m_scheduledItem;
            panel.PanelShowing += () => panel.ShowBuilding(item);
            m_scheduledItem = null;
        }
        else if (m_scheduledCategory != null)
        {
            var category = m_scheduledCategory;
            // Event categories go through DontWaitShowCategory; other categories use ShowBuilding.
            panel.PanelShowing += () =>
            {
                if (category.type == CategoryType.EVENT)
                {
                    panel.DontWaitShowCategory(category);
                }
                else
                {
                    panel.ShowBuilding(category);
                }
            };
            m_scheduledCategory = null;
        }
        else if (m_scheduledGacha != null)
        {
            // .Value is read now, so the lambda captures a plain int and not the field, which is
            // cleared on the next line.
            var gacha = m_scheduledGacha.Value;
            panel.PanelShowing += () => panel.ShowGacha(gacha);
            m_scheduledGacha = null;
        }
        else if (m_scheduledMenuIndex != null)
        {
            var index = m_scheduledMenuIndex.Value;
            panel.PanelShowing += () => panel.ShowIndex(index);
            m_scheduledMenuIndex = null;
        }
        return panel;
    }

    public Panel ShowEvent()
    {
        // The wrappers below open a panel by name through PanelManager and return it so the caller
        // can attach handlers.
        return panelManager.Show<Panel>("EventPanel");
    }

    public PanelPresent ShowPresent()
    {
        return panelManager.Show<PanelPresent>("PresentPanel");
    }

    public PanelPictureBook ShowPictureBook()
    {
        return panelManager.Show<PanelPictureBook>("PictureBookPanel");
    }

    public BasicPanel ShowStorage()
    {
        return panelManager.Show<BasicPanel>("StoragePanel");
    }

    public BasicPanel ShowDeck()
    {
        return panelManager.Show<BasicPanel>("DeckPanel");
    }

    public BasicPanel ShowSelectDeck()
    {
        return panelManager.Show<BasicPanel>("DeckSelectPanel");
    }

    /// <summary>
    /// Wraps the login-bonus model in a view model and hands it to the panel through Setup.
    /// </summary>
    public PanelLoginBonus ShowLoginBonus(LoginBonusModel lb)
    {
        PanelLoginBonus panel = panelManager.Show<PanelLoginBonus>("LoginBonusPanel");
        panel.Setup(new President.ViewModels.LoginBonusViewModel(lb));
        return panel;
    }
    
    public PanelExtendDirectionSelect ShowExtendDirectionSelect()
    {
        return panelManager.Show<PanelExtendDirectionSelect>("ExtendDirectionSelectPanel");
    }

    public PanelMission ShowQuest()
    {
        return ShowQuest(null);
    }

    public PanelMission ShowQuest(MissionModel model)
    {
        return panelManager.Show<PanelMission>("MissionPanel");
    }

 

    /// <summary>
    /// Forwards to OnShipping when someone subscribes; the same pattern follows for the market and
    /// info-window events.
    /// </summary>
    public void ShowShipping(BuildingModel model)
    {
        if (OnShipping != null)
        {
            OnShipping(model);
        }
    }

    public void ShowMarket(BuildingModel model)
    {
        if (OnMarket != null)
        {
            OnMarket(model);
        }
    }

    public void ShowInfoWindow(UserModel user, Building model)
    {
        if (OnInfoWindow != null)
        {
            OnInfoWindow(user, model);
        }
    }

    /// <summary>
    /// Opens the confirmation for paying gold for missing items; ShowRepair uses it.
    /// </summary>
    public PanelGeneralConfirm ShowUsedGoldForItemConfirm(ViewModel vm)
    {
        return panelManager.Show<PanelGeneralConfirm>("ConfirmUsedGoldForItemPanel", vm);
    }


    /// <summary>
    /// ヘッダーからゴールドショップのボタンを連打されると、挙動が変なので止めました
    /// </summary>
    public void ShowBoostCoin()
    {
        // Refused while the UI is locked.
        if (IsLocked()) return;
        if (TutorialController.Instance.processing || !GridFacade.Instance.features[FeatureType.USE_GOLD].isAvailable) return;

        // Gold boost for all buildings. It is refused during a tutorial or when USE_GOLD is
        // unavailable.
        var panel = PanelManager.Instance.Show<PanelConfirmBoostAll>("ConfirmBoostAllBuildingPanel", p =>
        {
            p.OnOk += () => {
                // A boost-all action worth zero coin shows an error alert instead of boosting.
                if(p.boostAllAction.coin <= 0)
                {
                    string message = GameString.GetString(Message.Common_msg.BUILDING_ERROR_FAILED_BY_COINSUPPLYER);
                    this.ShowAlertDialog(message, () =>{});
                }
                else
                {
                    Building.BoostAllCoin(p.boostAllAction);
                }
            };

            // Cancel restores the construct button.
            p.OnCancel += () => { Instance.ConstructButton.restore(); };
        });
        // Registers the panel with the current app state's panel list.
        President.App.Main.Instance.GetState().panels.Manage(panel);
    }

    /// <summary>
    /// Shows the gold tab of the build panel. It returns null during a tutorial or when USE_GOLD is
    /// unavailable.
    /// </summary>
    public PanelBuild ShowExchangeCash()
    {
        if (TutorialController.Instance.processing || !GridFacade.Instance.features[FeatureType.USE_GOLD].isAvailable) return null;

        // Reuses an open BuildPanel and switches it to gold instead of opening a second one.
        if (panelManager.HasPanel("BuildPanel"))
        {
            PanelBuild panel = panelManager.GetPanel("BuildPanel") as PanelBuild;
            panel.ShowGold(false);
            return panel;
        }

        return panelManager.Show<PanelBuild>("BuildPanel", p =>
        {
            p.ShowGold(false);
        });
    }

    /// <summary>
    /// Same reuse pattern for the coin tab; it is gated only by BUY_COIN, with no tutorial check.
    /// </summary>
    public PanelBuild ShowCoinShop()
    {
        if (!GridFacade.Instance.features[FeatureType.BUY_COIN].isAvailable) return null;

        if (panelManager.HasPanel("BuildPanel"))
        {
            PanelBuild panel = panelManager.GetPanel("BuildPanel") as PanelBuild;
            panel.ShowCoin(false);
            return panel;
        }

        return panelManager.Show<PanelBuild>("BuildPanel", p =>
        {
            p.ShowCoin(false);
        });
    }

    /// <summary>
    /// Returns null during a tutorial; otherwise it opens a new BuildPanel on the shields view
    /// without checking for an open one.
    /// </summary>
    public PanelBuild ShowShieldShop()
    {
        if (TutorialController.Instance.processing) return null;
        return panelManager.Show<PanelBuild>("BuildPanel", p =>
        {
            p.ShowShields();
        });
    }

    /// <summary>
    /// The result panel gets both the success flag and the buyout view model.
    /// </summary>
    public PanelBuyoutResult ShowBuyoutResult(BuyoutViewModel model, bool buyout)
    {
        return panelManager.Show<PanelBuyoutResult>("BuyoutResultPanel",
            p =>
            {
                p.isBuyout = buyout;
                p.GetComponent<Binders.BindingContext>().SetViewModel(model);
            }
        );
    }

    /// <summary>
    /// The same view model is given to Show and to Setup, together with the character.
    /// </summary>
    public PlayerLevelupPanel ShowPlayerLevelup(LevelDef level, President.TalkChara.Character chara)
    {
        var vm = new PlayerLevelupViewModel(level);
        var panel = panelManager.Show<PlayerLevelupPanel>("PlayerLevelupPanel", vm);
        panel.Setup(vm, chara);
        return panel;
    }

    /// <summary>
    /// happeningのクリア発表
    /// </summary>
    /// <param name="happening"></param>
    public HappeningCompletePanel ShowHappeningComplete(HappeningModel happening, AssetHolder titleLogoAsset,Texture2D imageTex)
    {
        // Happening rewards are shown without a bonus list; ShowHuntComplete below passes both
        // rewards and bonus and no view model.
        var vm = new HappeningCompleteViewModel(happening);
        var panel = panelManager.Show<HappeningCompletePanel>("HappeningCompletePanel", vm);
        panel.Setup(happening.rewards, null, titleLogoAsset, imageTex);
        return panel;
    }

    /// <summary>
    /// Opens the same completion panel for hunt rewards, with a bonus list and no view model.
    /// </summary>
    public HappeningCompletePanel ShowHuntComplete(List<Reward> rewards, List<int> bonus, AssetHolder titleLogoAsset, Texture2D imageTex)
    {
        var panel = panelManager.Show<HappeningCompletePanel>("HappeningCompletePanel");
        panel.Setup(rewards, bonus, titleLogoAsset, imageTex);
        return panel;
    }

    /// <summary>
    /// Finishes construction or promotion of the selected building now, for gold.
    /// </summary>
    public PanelConfirmBoostBuilding ConfirmBoostBuilding()
    {
        if (IsLocked()) return null;
        Building building = GridInput.Instance.lastSelectedBuilding;
        if (building == null) return null;

        if (building.buildingModel.toBePromotedAsMaterial)
        {
            building = GridFacade.Instance.Retrieve(building.buildingModel.basePromotionModel);
        }

        // When QUICK_FINISH_NOW is locked, the dialog is skipped and the finish call runs with
        // true, then null is returned. Through the dialog below the same calls get false.
        if (GridFacade.Instance.features[FeatureType.QUICK_FINISH_NOW].isLocked)
        {
            if (building.buildingModel.toBePromoted)
            {
                building.PromoteCompleteNow(true);
            }
            else
            {
                building.CompleteNow(true);
            }
            return null;
        }

        // Buildings under promotion use PromoteCompleteNow; others use CompleteNow.
        var panel = panelManager.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", delegate(PanelConfirmBoostBuilding p)
        {
            p.SetBuildingData(building);
            p.OnOk += () =>
            {
                if (building.buildingModel.toBePromoted)
                {
                    building.PromoteCompleteNow(false);
                }
                else
                {
                    building.CompleteNow(false);
                }
            };

            // The ticket button is active only when the user owns at least one ticket and no
            // tutorial is running.
            bool hasTicket = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
            p.SetActibeTicketButton(hasTicket && !TutorialController.Instance.processing);
            p.OnUseTicket += () => Instance.ShowUseTicket(building);
        });

        President.App.Main.Instance.GetState().panels.Manage(panel);
        return panel;
    }

    /// <summary>
    /// Ticket picker for a timer given only by its finish time; FishingBoost uses it.
    /// </summary>
    public BasicPanel ShowUseTicket(DateTime finishedAt, Action<List<ItemModel>> onOk, Action onCancel)
    {
        var viewModel = new UseTicketViewModel(facade.loginUser, finishedAt);
        var panel = panelManager.Show<BasicPanel>("UseTicketPanel", viewModel);

        var bind = panel.GetComponent<Binders.BindingContext>();
        bind.SetViewModel(viewModel);
        viewModel.OnOk += () => 
        {
            // With no ticket selected, OK does nothing and the panel stays open.
            ItemModel model = viewModel.selectedItem.ticket;
            if (model == null) return;
            var items = new List<ItemModel>();
            ItemModel ticket = new ItemModel(model.item, 1);
            items.Add(ticket);
            // Exactly one unit of the chosen ticket is passed on. The callbacks are optional, and
            // the panel closes after onOk.
            if (onOk != null) onOk(items);
            panel.Hide();
        };

        viewModel.OnSelect += () => { };

        viewModel.OnCancel += () => 
        {
            if (onCancel != null) onCancel();
            panel.Hide();
        };

        viewModel.OnRequestClose += () => panel.Hide();

        return panel;
    }

    /// <summary>
    /// チケットを使用するパネルを作る
    /// </summary>
    /// <param name="building"></param>
    /// <param name="isSkillBoost">スキルのブーストかどうか</param>
    public BasicPanel ShowUseTicket(Building building, bool isSkillBoost = false)
    {
        // Ticket picker for a building. OK applies one unit of the chosen ticket to the first
        // matching activity: skill boost, then promotion, construction, product, generated item,
        // coin. Example: a completed building with a product item gets FasterProduct. When nothing
        // matches, the panel still closes.
        var viewModel = new UseTicketViewModel(facade.loginUser, building);
        viewModel.isSkillBoost = isSkillBoost;
        var panel = panelManager.Show<BasicPanel>("UseTicketPanel", viewModel);

        var bind = panel.GetComponent<Binders.BindingContext>();
        bind.SetViewModel(viewModel);
        viewModel.OnOk += () =>
        {
            ItemModel model = viewModel.selectedItem.ticket;
            if (model == null) return;
            List<ItemModel> ticket = new List<ItemModel>();
            ItemModel item = new ItemModel(model.item, 1);
            ticket.Add(item);
            // A skill boost overrides every other state of the building.
            if (isSkillBoost)
            {
                building.FasterActiveSkill(ticket);
            }
            else if (building.buildingModel.toBePromoted)
            {
                building.FasterPromoteTime(ticket);
            }
            else if(!building.buildingModel.completed)
            {
                building.FasterCompleteTime(ticket);
            }
            else if (building.buildingModel.HasProductItem())
            {
                building.FasterProduct(ticket);
            }
            else if (building.buildingModel.HasGenerateItem())
            {
                building.FasterCollectItem(ticket);
            }
            else if (building.buildingModel.CanProduceCoin())
            {
                building.FasterCoin(ticket);
            }

            panel.Hide();
        };

        viewModel.OnSelect += () => { };

        viewModel.OnCancel += () => panel.Hide();

        viewModel.OnRequestClose += () => panel.Hide();

        return panel;
    }

    /// <summary>
    /// Only sellable models get a confirmation; others are ignored. SetStorage(true) marks the sale
    /// as coming from storage.
    /// </summary>
    public void ConfirmSellStorageBuilding(BuildingModel model, Action yesAction, Action noAction)
    {
        if (model.isSellable)
        {
            var panel = panelManager.Show<ConfirmSellBuildingPanel>("BuildingSellConfirmPanel");
            panel.SetModel(model);
            panel.SetStorage(true);
            panel.SetAction(yesAction, noAction);
            HideInformationButtons();
        }
    }

    /// <summary>
    /// Sells the last selected building after confirmation; refused while the UI is locked.
    /// </summary>
    public void ConfirmSellBuilding()
    {
        if (IsLocked()) return;

        var building = President.Grid.GridInput.Instance.lastSelectedBuilding;
        // Unity's bool conversion also covers a destroyed building.
        if (!building) return;

        ConfirmSellBuilding(building, building.Sale, null);
    }

    /// <summary>
    /// Asks for confirmation before selling a grid building.
    /// </summary>
    public void ConfirmSellBuilding(Building building, System.Action yesAction, System.Action noAction)
    {
        // Buildings that cannot be removed only get the reason in the alert log.
        var result = facade.IsRemovable(building);

        if (!result)
        {
            Singleton<AlertLog>.I.AddMessage(result.GetMsg());
            return;
        }

        // A removable building that is not sellable gets no panel.
        if (building.isSellable)
        {
            var panel = panelManager.Show<ConfirmSellBuildingPanel>("BuildingSellConfirmPanel");
            panel.SetModel(building.buildingModel);
            panel.SetStorage(false);
            panel.SetAction(yesAction, noAction);
            HideInformationButtons();
			// The building's tint is reset to white while the dialog is open.
			building.color = Color.white;
		}
    }

    /// <summary>
    /// Shows the error's message with the alert below.
    /// </summary>
    public PanelGeneralAlert ShowAlertDialog(President.Error error, Action onOk)
    {
        return ShowAlertDialog(error.message, onOk);
    }

    /// <summary>
    /// Shows a one-button alert; onOk is attached to its OK event.
    /// </summary>
    public PanelGeneralAlert ShowAlertDialog(string message, System.Action onOk)
    {
        return panelManager.Show<PanelGeneralAlert>("GeneralAlertPanel",
            p =>
            {
                p.message = message;
                p.OnOk += onOk;
            }
            );
    }

	/// <summary>
	/// SetButton receives buildable, alongside the OK and build-now callbacks.
	/// </summary>
	public PanelPresentConfirm ShowPresentDialog(string message, System.Action onOk, System.Action onBuildImmediately, bool buildable)
	{
		return panelManager.Show<PanelPresentConfirm>("PresentConfirmPanel",
            p =>
            {
                p.message = message;
                p.OnOk += onOk;
				p.OnBuildImmediately += onBuildImmediately;
				p.SetButton(buildable);
            }
		);
	}

    /// <summary>
    /// Opens the building confirm panel in cancel mode.
    /// </summary>
    public ConfirmCancelBuildingPanel ConfirmCancelBuilding()
    {
        return panelManager.Show<ConfirmCancelBuildingPanel>("BuildingCancelConfirmPanel", p => p.isCancelMode = true);
    }

    /// <summary>
    /// Confirms an area release. The cost and balance shown come from the area's point value and
    /// the user's battle points, despite the gold field names.
    /// </summary>
    public ConfirmGoldPanel ConfirmAreaRelease(AreaDef def, Action onOk, Action onCancel)
    {
        return panelManager.Show<ConfirmGoldPanel>("ConfirmAreaReleasePanel",
            delegate(ConfirmGoldPanel p)
            {
                string areaName = GameString.GetString(Message.Common_msg.CONFIRM_AREA_RELEASE);  //エリア解放するけどいいですか？用
                p.message = string.Format(areaName, def.name);
                p.goldCost = def.point;
                // The balance is read once, when the panel is built.
                p.currentGold = Session.current.user.battlePoint;
                p.SetImage(def.logoImage);
                p.OnOk += onOk;
                p.OnCancel += onCancel;
            }
        );
    }

    /// <summary>
    /// Each lambda calls its callback when the view model fires, so the callbacks must be non-null
    /// by then.
    /// </summary>
    public Panel ShowReviewPanel(string message, Action ok, Action later, Action never)
    {
        var vm = new ReviewViewModel();
        vm.OnOk += () => ok();
        vm.OnLater += () => later();
        vm.OnNever += () => never();

        return panelManager.Show<Panel>("ReviewPanel", vm);
    }

    /// <summary>
    /// ShowConfirmPanel and ShowYesNoPanel use the same panel type under two different panel names;
    /// OK and cancel are wired the same way.
    /// </summary>
    public Panel ShowConfirmPanel(string message, System.Action onOk, System.Action onNo)
    {
        return panelManager.Show<PanelGeneralConfirm>("GeneralConfirmPanel",
            p =>
            {
                p.message = message;
                p.OnOk += onOk;
                p.OnCancel += onNo;
            }
        );
    }

    public Panel ShowYesNoPanel(string message, System.Action onYes, System.Action onNo)
    {
        return panelManager.Show<PanelGeneralConfirm>("GeneralYesNoPanel",
            p =>
            {
            	p.message = message;
            	p.OnOk += onYes;
            	p.OnCancel += onNo;
            }
        );
    }

    /// <summary>
    /// Asks before releasing a building for gold.
    /// </summary>
    public void ShowReleaseBuildingWithGold(Building building, PriceModel price)
    {
        string message = GameString.GetString(Message.Common_msg.CONFIRM_REMOVE_OBJECT);
        message = string.Format(message, building.buildingModel.name);

        var panel = panelManager.Show<PanelGeneralConfirm>("GeneralConfirmPanel",
            delegate(PanelGeneralConfirm p)
            {
                p.message = message;
                // Affordability is checked once, when the panel is built, not when OK is pressed.
                // OK then releases for the gold amount cast to int, or explains the shortfall.
                PayableResult payCheck = facade.currentUser.IsPayable(price);
                if (payCheck) p.OnOk += () => building.ReleaseWithGold((int)price.gold);
                else {
                	p.OnOk += () => ShowInsufficient(payCheck);
                }
            }
        );
    }

    public void ShowBuyGrid(GameObject go)
    {
    }

	/// <summary>
	/// Runs a tutorial script as a talk, then calls callback with the result discarded.
	/// </summary>
	public void ShowTalk(int eventNumber, System.Action callback)
	{
        // The asset name is MISSION_ followed by the number, e.g. 3 gives MISSION_3.
        var instructions = SerializableAsset<President.Tutorial.Instructions>.Get(string.Format("MISSION_{0}", eventNumber));

        TutorialController.Instance.ExecuteInstruction(instructions, null, x => callback());
	}

    /// <summary>
    /// Opens the produce panel for a building definition and its scene object.
    /// </summary>
    public PanelItem ShowProduce(BuildingDef rank, GameObject building)
    {
        return panelManager.Show<PanelItem>("ProducePanel", p =>
            {
                p.m_BuildingRank = rank;
                p.m_Building = building;
            });
    }

    /// <summary>
    /// Produce panel for the last selected building; no selection does nothing.
    /// </summary>
    public void ShowProducePanel()
    {
        Building choosed = GridInput.Instance.lastSelectedBuilding;
        if (choosed == null)
        {
            return;
        }
        ShowProduce(choosed.buildingModel.def, choosed.gameObject);
    }

    /// <summary>
    /// Collects from the last selected building; no selection does nothing.
    /// </summary>
    public void CollectBuilding()
    {
        Building building = GridInput.Instance.lastSelectedBuilding;

        if (building == null)
        {
            return;
        }

        building.Collect();
    }

    /// <summary>
    /// Confirms speeding up the selected building's active skill; refused while the UI is locked.
    /// </summary>
    public void SkillBoostBuilding()
    {
        if (IsLocked()) return;
        panelManager.Show<PanelConfirmBoostBuilding>(
            "ConfirmBoostBuildingPanel",
            p =>
            {
                // The selection is read inside the panel setup callback, not when the method is
                // called.
                var building = GridInput.Instance.lastSelectedBuilding;
                p.SetSkillBuildingData(building);
                p.OnOk += () =>
                {
                    // OK boosts only when the building has an active skill. The ticket path passes
                    // isSkillBoost as true.
                    if (building.buildingModel.HasActiveSkill())
                    {
                      building.BoostActiveSkill();
                    }
                };
                p.OnCancel +=()=>{ Instance.ConstructButton.restore(); };

                bool hasTicket = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
                p.SetActibeTicketButton(hasTicket && !TutorialController.Instance.processing);
                p.OnUseTicket += () => Instance.ShowUseTicket(building, true);

            }
        );
    }

    /// <summary>
    /// Speeds up the selected building with coin. The branch order is construction, product,
    /// generated item, coin.
    /// </summary>
    public void CoinBoostBuilding()
    {
        if (IsLocked()) return;
        Building building = GridInput.Instance.lastSelectedBuilding;

        // With QUICK_FINISH_NOW locked the boost runs at once without a dialog, and both paths
        // pass false to CompleteNow.
        if (GridFacade.Instance.features[FeatureType.QUICK_FINISH_NOW].isLocked)
        {
            if (!building.buildingModel.completed)
            {
                building.CompleteNow(false);
            }

            else if (building.buildingModel.HasProductItem())
            {
                building.BoostProduct();
            }

            else if (building.buildingModel.HasGenerateItem())
            {
                building.BoostCollectItem();
            }

            else if (building.buildingModel.HasCoin())
            {
                building.BoostCoin();
            }
            return;
        }

        // Dialog path: OK repeats the same branch order. Cancel restores the construct button, and
        // the panel is registered with the current app state.
        var panel = PanelManager.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", delegate(PanelConfirmBoostBuilding p)
                {
                    p.SetBuildingData(building);
                    p.OnOk += () =>
                    {
                        if (!building.buildingModel.completed)
                        {
                            building.CompleteNow(false);
                        }

                        else if (building.buildingModel.HasProductItem())
                        {
                            building.BoostProduct();
                        }

                        else if (building.buildingModel.HasGenerateItem())
                        {
                            building.BoostCollectItem();
                        }

                        else if (building.buildingModel.HasCoin())
                        {
                            building.BoostCoin();
                        }
                    };

                    p.OnCancel += () => Instance.ConstructButton.restore();

                    bool hasTicket = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
                    p.SetActibeTicketButton(hasTicket && !TutorialController.Instance.processing);
                    p.OnUseTicket += () => Instance.ShowUseTicket(building);
                });

        President.App.Main.Instance.GetState().panels.Manage(panel);
    }

    /// <summary>
    /// Confirms finishing the selected building's fishing now.
    /// </summary>
    public void FishingBoost()
    {
        Building building = GridInput.Instance.lastSelectedBuilding;
        FishingModel fish = building.buildingModel.fish;

        PanelManager.Instance.Show<PanelConfirmBoostBuilding>("ConfirmBoostBuildingPanel", delegate(PanelConfirmBoostBuilding p)
                {
                    string massage = GameString.GetString(Message.Common_msg.CONFIRM_BOOST_QUESTION_FISHING);
                    p.SetDateTime(fish.endFishingAt, massage);
                    p.OnOk += () =>
                    {
                        // The price is worked out when OK is pressed, from the time left at that
                        // moment. A price of zero or less does nothing.
                        TimeSpan remain = fish.remainingFishing;
                        PriceModel price = PriceModel.TimeBoostGold(remain);
                        // Example: when the remaining time prices to 0 gold, OK neither pays nor
                        // boosts.
                        if ((int)price.gold <= 0)
                        {
                            return;
                        }
                        PayableResult payCheck = facade.currentUser.IsPayable(price);
                        if (payCheck)
                        {
                            building.BoostFishing();
                        }
                        else
                        {
                            ShowInsufficient(payCheck);
                        }
                    };

                    bool hasTicket = facade.currentUser.items.tickets[ItemDef.TYPE.TICKET].Any();
                    p.SetActibeTicketButton(hasTicket && !TutorialController.Instance.processing);
                    p.OnUseTicket += () =>
                    {
                        Action<List<ItemModel>> use = items =>
                            {
                                building.FasterFishing(items);
                            };
                        // The ticket path uses the DateTime picker with the fishing end time, and
                        // FasterFishing gets the chosen tickets.
                        ShowUseTicket(fish.endFishingAt, use, () => { });
                    };
                });
    }

    /// <summary>
    /// Builds a storage view model for the current user in the setup callback; closing it hides the
    /// panel.
    /// </summary>
    public PanelStorageItem ShowStorageItem()
    {
        return panelManager.Show<PanelStorageItem>("ProductDepotPanel",
            p =>
            {
                var vm = new StorageViewModel(facade.currentUser);
                vm.OnRequestClose += p.Hide;
                p.GetComponent<Binders.BindingContext>().SetViewModel(vm);
            });
    }

    /// <summary>
    /// Sets the item to use on the product-use panel.
    /// </summary>
    public PanelProductUse ShowProductUse(ItemModel item)
    {
        return panelManager.Show<PanelProductUse>("ProductUsePanel", p => { p.UseItem = item; });
    }

    public PanelStaffList ShowStaffList()
    {
        return panelManager.Show<PanelStaffList>("StaffSelectPanel");
    }

    /// <summary>
    /// 新しい建築ボタン
    /// </summary>
    public void BuildingModify(GameObject btn = null)
    {
        // Toggles building-move selection. While moving it returns to normal mode; otherwise it
        // closes the UI tab, resets the storage button for the current session type and starts
        // move selection.
        if (facade.isMoving)
        {
            BtnBuildingModity.Toggle = false;
            facade.StartNormal();
        }
        else
        {
            BtnBuildingModity.Toggle = true;
            UITabButton.Toggle = false;
            StorageButton.Reset();
            facade.StartSelectMove();
        }
    }

    /// <summary>
    /// Alert plus error sound for buildings that cannot be moved.
    /// </summary>
    public void IndicateNotMoveable()
    {
        Singleton<AlertLog>.I.AddMessage(GameString.GetString(Message.Common_msg.PRETEND_MOVEABLE));
        Singleton<SoundManager>.Instance.PlaySE("003_tap_error", -1f, 0, false);
    }

    /// <summary>
    /// Moves the last selected building when it is moveable; otherwise it shows
    /// IndicateNotMoveable.
    /// </summary>
    public void BuildingMove(Button btn = null)
    {
        President.Grid.Building building = GridInput.Instance.lastSelectedBuilding;
        if (building == null)
        {
            return;
        }

        if (building.isMoveable)
        {
            facade.StartSimpleMove(building, false);
        }
        else
        {
            IndicateNotMoveable();
        }
    }

    /// <summary>
    /// Sends the last selected building to storage; refused while the UI is locked.
    /// </summary>
    public void BuildingStorage(Button btn = null)
    {
        if (IsLocked()) return;

        Building building = GridInput.Instance.lastSelectedBuilding;

        if (building == null)
        {
            return;
        }
        // In a layout session the model is deleted, taken off the user's buildings and returned to
        // temporaryBuildings, without TryStorage. The storage animation still plays.
        if (Session.current.isLayouting)
        {
            //Buildngの状態をセットアップと合わせる
            BuildingModel model = building.buildingModel;
            model.Delete();
            facade.currentUser.buildings.Remove(model);
            facade.currentUser.temporaryBuildings.Restore(model);

            Instance.SingleStorageButton.Reset();

            StartStorageAction(building);
            return;
        }
        else if (!building.isStorable)
        {
            return;
        }


        // Outside layout, TryStorage decides; the callback plays the animation on a copy and then
        // stores the original.
        building.TryStorage
        (
            true,
            () =>
            {
                StartStorageAction(building);
                building.Store();
            });
    }

    /// <summary>
    /// Stores several buildings at once after a capacity check.
    /// </summary>
    public void Storage(IEnumerable<Building> building, RectArea rect, System.Action callback)
    {
        // Reuses the sequence when it is already a list; otherwise it copies it once, so Count and
        // the later passes do not enumerate it again.
        System.Collections.Generic.IList<President.Grid.Building> list =
            (building is System.Collections.Generic.IList<President.Grid.Building>) ? 
             (System.Collections.Generic.IList<President.Grid.Building>)building : building.ToList();

        // The capacity check covers the whole batch. In multiplayer it shows an error; otherwise
        // it offers to expand storage. Both branches call callback right away without storing
        // anything.
        if (!facade.currentUser.storageBuildings.Addable(list.Count))
        {
            if (facade.session.isMulti)
            {
                string errorMessage = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT_ERROR);
                Instance.ShowAlertDialog(errorMessage, () =>
                {

                });
                callback.SafeInvoke();
                return;
            }

            string message = GameString.GetString(Message.Common_msg.STORAGE_ALERT_LIMIT);
            Instance.ShowConfirmPanel(message, () => Instance.ShowExpandBuildingStorage(),() =>
                {
                    
                });
            callback.SafeInvoke();
            return;
        }

        // Enough room: the animation and storing run in a coroutine, which calls callback at the
        // end.
        StartCoroutine(StorageActions(list, rect, callback));
    }

    /// <summary>
    /// Animates each building 0.2 s apart, then stores all of them in one RectStore call. Example:
    /// five buildings wait about 1 s before storing.
    /// </summary>
    private IEnumerator StorageActions(System.Collections.Generic.IList<Building> bs, RectArea rect, System.Action callback)
    {
        foreach (var b in bs)
        {
            StartStorageAction(b);
            // A zero-alpha colour hides the original while its copy flies.
            b.color = new Color(0, 0, 0, 0f);
            yield return new WaitForSeconds(0.2f);
        }

        // RectStore receives the models together with the area rect.
        facade.currentUser.RectStore(bs.Select(b => b.buildingModel), rect);

        callback.SafeInvoke();
    }

    /// <summary>
    /// Animates an external copy so the original can be hidden or stored straight away.
    /// </summary>
    public void StartStorageAction(Building building)
    {
        Building copy = facade.CreateBuilding(building.buildingModel, BuildingConfig.External);
        // The copy's FloatingPowerSupplyPresenter is removed, so only the original keeps one.
        Destroy(copy.GetComponent<FloatingPowerSupplyPresenter>());
        StartCoroutine(StorageAction(copy));
    }

    /// <summary>
    /// Coroutine: the copy rises, flies to the storage goal, is destroyed, and the goal pulses.
    /// </summary>
    private IEnumerator StorageAction(Building copy)
    {
        copy.IsStorageAnimating = true;
        var orgWorld = copy.gameObject.transform.position;

        // First phase: the copy rises 10 world units over 0.5 s with easeOutQuart.
        var world = copy.gameObject.transform.position + new Vector3(0, 10, 0);

        this.Tween01(
            0.5f,
            v =>
            {
                copy.transform.position = Vector3.Lerp(orgWorld, world, v);
            },
            Methods.easeOutQuart);

        yield return new WaitForSeconds(0.5f);

        // The raised grid position goes through screen space into UI world space, with z flattened
        // to 0. Needs a marker named STORAGE_GOAL.
        Vector2 screen = GridCamera.Instance.WorldToScreen(world);

        Vector3 start = UICamera.Instance.mainCamera.camera.ScreenToWorldPoint(screen);
        // z is forced to 0 so the copy flies in the UI plane towards the goal.
        start.z = 0;

        TransformMarker goal = TransformMarker.Retrieve("STORAGE_GOAL");

        float tween = 0;

        this.Tween01(
            0.3f,
            v =>
            {
                tween = v;
                // On the first tick the copy switches to the GameUI layer, so the UI camera
                // renders it for the flight.
                if (v <= 0)
                {
                    copy.gameObject.SetLayerRecursively(LayerManager.GameUI);
                }

                copy.transform.position = Vector3.Lerp(start, goal.transform.position, v);
            },
            Methods.easeInCubic);

        // Waits a frame at a time until the flight tween has reported 1.
        while (tween < 1)
        {
            yield return 0;
        }

        Destroy(copy.gameObject);

        Singleton<SoundManager>.Instance.PlaySE("026_e_depot_building", -1f, 0f, false);

        // Goal pulse: the scale grows from 1 to 1.5 in 0.1 s, then shrinks back to 1 over 0.25 s.
        this.Tween01(0.1f, v => { goal.transform.localScale = Vector3.one * (1.0f + v * 0.5f); }, Methods.easeOutCubic);

        yield return new WaitForSeconds(0.1f);

        this.Tween01(0.25f, v => { goal.transform.localScale = Vector3.one * (1.5f - v * 0.5f); }, Methods.easeInCubic);

    }

    /// <summary>
    /// Toggles buyout view on whether the facade already has a BuyoutViewer component.
    /// </summary>
    public void BuildingBuyout(Button btn = null)
    {
        if (facade.GetComponent<BuyoutViewer>())
        {
            facade.StartNormal();
        }
        else
        {
            facade.StartBuyoutView();
        }

    }

    /// <summary>
    /// SetUp and the five methods after it close the UI tab, then invoke a named command on the
    /// nearest BindingContext above this object.
    /// </summary>
    public void SetUp(Button btn =null)
    {
        UITabButton.Toggle = false;
        gameObject.GetComponentInParents<Binders.BindingContext>().Invoke("OnSetUp");
    }

    public void SetUpNews(Button btn = null)
    {
        UITabButton.Toggle = false;
        gameObject.GetComponentInParents<Binders.BindingContext>().Invoke("OnSetUpNews");
    }

    public void SetUpHelp(Button btn = null)
    {
        UITabButton.Toggle = false;
        gameObject.GetComponentInParents<Binders.BindingContext>().Invoke("OnSetUpHelp");
    }

    public void OpenProfile()
    {
        UITabButton.Toggle = false;
        gameObject.GetComponentInParents<Binders.BindingContext>().Invoke("OnOpenProfile");
    }

    public void LogMessage()
    {
        UITabButton.Toggle = false;
        gameObject.GetComponentInParents<Binders.BindingContext>().Invoke("OnSetUpLog");
    }
    public void OpenPictureBook(Button btn = null)
    {
        UITabButton.Toggle = false;
        gameObject.GetComponentInParents<Binders.BindingContext>().Invoke("OnOpenPictureBook");
    }
    #endregion

    /// <summary>
    /// Explains a failed payment. The title is chosen from the result; other results keep the
    /// panel's own title.
    /// </summary>
    public PanelInsufficient ShowInsufficient(PayableResult result)
    {
        var vm = new InsufficientViewModel(result);
        var panel = panelManager.Show<PanelInsufficient>("InsufficientPanel", vm);
        panel.SetButton(result);
        if (result == PayableResult.InsufficientCoin)
        {
            panel.title.SetText(GameString.GetString(Message.Common_msg.INSUFFICIENT_COIN));
        }
        else if (result == PayableResult.InsufficientGold)
        {
            panel.title.SetText(GameString.GetString(Message.Common_msg.INSUFFICIENT_GOLD));
        }
        else if (result == PayableResult.InsufficientBattlePoint)
        {
            panel.title.SetText(GameString.GetString(Message.Common_msg.INSUFFICIENT_BATTLE_POINT));
        }
        else if (result == PayableResult.CannotFillItemByGold)
        {
            panel.title.SetText(GameString.GetString(Message.Common_msg.INSUFFICIENT_ITEM));
        }
        vm.OnForward += () =>
        {
            // Forward only closes the panel for coin, battle point and item-fill shortfalls. Any
            // other result, e.g. InsufficientGold, closes it and opens the gold exchange.
            if (result == PayableResult.InsufficientCoin || result == PayableResult.InsufficientBattlePoint || result == PayableResult.CannotFillItemByGold)
            {
                panel.Hide();
            }
            else
            {
                panel.Hide();
                ShowExchangeCash();
            }
        };
        vm.OnBack += panel.Hide;
        return panel;
    }

    /// <summary>
    /// The same overlook view model is bound to the panel and to OverlookController.
    /// </summary>
    public PanelOverlook ShowOverlook()
    {
        var vm = new OverlookViewModel(facade.session);
        var panel = panelManager.Show<PanelOverlook>("OverlookPanel", vm);
        OverlookController.Instance.GetComponent<Binders.BindingContext>().SetViewModel(vm);
        return panel;
    }

    /// <summary>
    /// With a model the window shows the user's building; with only a definition it shows a
    /// temporary model from def.
    /// </summary>
    public BasicPanel ShowBuildingInfo(BuildingDef def, BuildingModel model)
    {
        var vm = (model != null) ? new InfoWindowViewModel(facade.currentUser, model) : new InfoWindowViewModel(def.GetTemporary());
        return PanelManager.Instance.Show<BasicPanel>("InfoWindowPanel", vm);
    }

    /// <summary>
    /// Repair dialog. OK pays directly when affordable. For missing items it offers gold instead
    /// and checks the gold price again on confirm. Any other shortfall goes to ShowInsufficient.
    /// </summary>
    public Panel ShowRepair(BuildingModel building)
    {
        var vm = new RepairViewModel(building, facade.currentUser);
        var panel = panelManager.Show<BasicPanel>("RepairPanel", vm);
        vm.OnClickRepair += () =>
        {
            // The price is worked out again at each click.
            PayableResult payCheck = facade.currentUser.IsPayable(building.RepairPrice());
            if (payCheck)
            {
                facade.currentUser.RepairBuilding(building);
                panel.Hide();
            }
            else if (payCheck == PayableResult.InsufficientItem)
            {
                // Only the missing items are priced in gold.
                var insufficientItems = facade.currentUser.GetInsufficientPrice(building.RepairPrice()).items;

                var goldForItemVm = new President.App.MainStates.UseGoldForItemViewModel(insufficientItems);
                var p = ShowUsedGoldForItemConfirm(goldForItemVm);
                p.OnOk += () =>
                {
                    var goldCheck = facade.currentUser.IsPayable(insufficientItems.GetGoldPrice());
                    if (goldCheck)
                    {
                        facade.currentUser.RepairBuilding(building);
                        panel.Hide();
                    }
                    else
                    {
                        ShowInsufficient(goldCheck);
                    }
                };
            }
            else
            {
                ShowInsufficient(payCheck);
            }

        };

        vm.OnClose += panel.Hide;

        vm.OnClickBuildingInfo += (def, model) => { ShowBuildingInfo(def, model); };

        return panel;
    }

    /// <summary>
    /// Parental password check. The latest typed value is kept in a closure; an empty value is
    /// rejected locally. Closing reports false.
    /// </summary>
    public BasicPanel ShowCheckParentPassword(Action<bool> confirm)
    {
        var vm = new SecurityViewModel();
        var panel = panelManager.Show<BasicPanel>("ParentSecurityCheckPanel", vm);
        string pass = null;
        // Each input event overwrites the captured value, so OK sends the last one.
        vm.OnInputPassword += (obj) => { pass = obj.ToString(); };
        vm.OnOk += delegate()
        {
            if (string.IsNullOrEmpty(pass))
            {
                ShowAlertDialog(GameString.GetString(Message.Common_msg.REGISTER_ERROR_EMPTY_PASSWORD), () => { });

                return;
            }

            var api = new President.Models.Apis.SetUp.CheckParentalPassword(pass);
            api.Request((error, success) =>
                {
                    if (error.hasError)
                    {
                        ShowAlertDialog(error.message, () => { });
                        return;
                    }

                    if (success.success)
                    {
                        panel.Hide();
                        confirm(true);
                    }
                    else if (success.reason == "ERR_PASSWORD_NOT_SAME")
                    {
                        // A server failure with another reason shows nothing; the panel stays
                        // open.
                        ShowAlertDialog(GameString.GetString(Message.Common_msg.ERR_GOLD_SAFETY_LOCK_PASSWORD_IS_NOT_VALID), () => { });
                    }
                });
        };
        vm.OnRequestClose += delegate()
        {
            panel.Hide();
            confirm(false);
        };
        return panel;
    }

    /// <summary>
    /// Age picker. The age starts at now, and each button sets it to now minus 10, 15 or 20 years.
    /// Example: pressing 15 then 20 reports now minus 20 years.
    /// </summary>
    public BasicPanel ShowAgeInput(Action<DateTime> act)
    {
        var vm = new AgeInputViewModel();
        var panel = panelManager.Show<BasicPanel>("AgeinputPanel",vm);

        // Closing without pressing a button reports the current time.
        var age = TimeProvider.time;
        vm.On10 += () => age = TimeProvider.time.AddYears(-10);
        vm.On15 += () => age = TimeProvider.time.AddYears(-15);
        vm.On20 += () => age = TimeProvider.time.AddYears(-20);
        vm.OnRequestClose += () =>
        {
            panel.Hide();
            act(age);
        };

        // Back hides the panel without calling act.
        vm.OnRequestBack += panel.Hide;

        return panel;
    }

    /// <summary>
    /// Formats the date into the message; there is no cancel callback.
    /// </summary>
    public Panel ShowAgeConfirm(DateTime time, Action act)
    {
        return ShowConfirmPanel(string.Format("{0}で設定します", time), act, null);
    }

    /// <summary>
    /// Expands item storage for gold.
    /// </summary>
    public void ShowExpandItemStorage()
    {
        if (facade.currentUser.capacity.itemCapacity >= facade.currentUser.capacity.itemMax)
        {
            string errorMessage = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_LIMIT);
            this.ShowAlertDialog(errorMessage, () => { });
            return;
        }

        PanelManager.Instance.Show<ConfirmExpandStoragePanel>("ConfirmExpandStoragePanel", delegate(ConfirmExpandStoragePanel p)
                {
                    // The gold cost sits in the second PriceModel field, which price.gold reads.
                    PriceModel price = new PriceModel(0, facade.currentUser.capacity.itemCost, 0);
                    string message = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_ITEM_STORAGE);
                    p.message = string.Format(message, price.gold, facade.currentUser.capacity.itemExtend).AddPlural((int)price.gold).AddPlural(facade.currentUser.capacity.itemExtend, "2");
                    p.goldCost = (int)price.gold;
                    p.currentGold = facade.currentUser.gold;
                    p.type = ConfirmExpandStoragePanel.ExpandStorageType.ITEM;
                    p.OnOk += delegate()
                            {
                                // Payability is checked again on OK, against loginUser.
                                PayableResult payCheck = facade.loginUser.IsPayable(price);
                                if (!payCheck)
                                {
                                    ShowInsufficient(payCheck);
                                    return;
                                }
                                // The panel stays locked while the request is pending.
                                p.Lock();
                                Singleton<HttpManager>.I.AddItemStorageCapacity((int)price.gold, delegate(StorageCapacityResponseModel m)
                                        {
                                            p.Unlock();
                                            PanelManager.Instance.Show<PanelGeneralAlert>("GeneralAlertPanel", delegate(PanelGeneralAlert pp)
                                                    {
                                                        string msg = GameString.GetString(Message.Common_msg.CONFIRM_EXPANDED_ITEM_STORAGE);
                                                        pp.message = string.Format(msg, m.capacity.itemCapacity);
                                                    });
                                            // On the response the gold is paid locally, and the
                                            // item capacity and capacity record are updated from
                                            // the server's value.
                                            facade.loginUser.Pay(price);
                                            facade.loginUser.items.SetCapacity(m.capacity.itemCapacity);
                                            facade.loginUser.capacity.UpdateStorage(m.capacity);
                                        });
                            };
                });
    }

    /// <summary>
    /// Same flow as ShowExpandItemStorage for building storage; the new capacity goes to
    /// storageBuildings.
    /// </summary>
    public void ShowExpandBuildingStorage()
    {
        if (facade.currentUser.capacity.buildingCapacity >= facade.currentUser.capacity.buildingMax)
        {
            string errorMessage = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_LIMIT);
            this.ShowAlertDialog(errorMessage, () => { });
            return;
        }

        PanelManager.Instance.Show<ConfirmExpandStoragePanel>("ConfirmExpandStoragePanel", delegate(ConfirmExpandStoragePanel p)
                {
                    PriceModel price = new PriceModel(0, facade.currentUser.capacity.buildingCost, 0);
                    string message = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_BUILDING_STORAGE);
                    p.message = string.Format(message, price.gold, facade.currentUser.capacity.buildingExtend).AddPlural((int)price.gold).AddPlural(facade.currentUser.capacity.buildingExtend, "2");
                    p.goldCost = (int)price.gold;
                    p.currentGold = facade.currentUser.gold;
                    p.type = ConfirmExpandStoragePanel.ExpandStorageType.BUILDING;
                    p.OnOk += delegate()
                            {
                                PayableResult payCheck = facade.loginUser.IsPayable(price);
                                if (!payCheck)
                                {
                                    ShowInsufficient(payCheck);
                                    return;
                                }
                                p.Lock();
                                Singleton<HttpManager>.I.AddBuildingStorageCapacity((int)price.gold, delegate(StorageCapacityResponseModel m)
                                        {
                                            p.Unlock();
                                            PanelManager.Instance.Show<PanelGeneralAlert>("GeneralAlertPanel", delegate(PanelGeneralAlert pp)
                                                    {
                                                        string msg = GameString.GetString(Message.Common_msg.CONFIRM_EXPANDED_BUILDING_STORAGE);
                                                        pp.message = string.Format(msg, m.capacity.buildingCapacity);
                                                    });
                                            facade.loginUser.Pay(price);
                                            facade.loginUser.storageBuildings.SetCapacity(m.capacity.buildingCapacity);
                                            facade.loginUser.capacity.UpdateStorage(m.capacity);
                                        });
                            };
                });
    }

    /// <summary>
    /// Same flow for attacker storage; the new capacity goes to the item collection's attacker
    /// capacity.
    /// </summary>
    public void ShowExpandAttackerStorage()
    {
        if (facade.currentUser.capacity.attackerCapacity >= facade.currentUser.capacity.attackerMax)
        {
            string errorMessage = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_LIMIT);
            this.ShowAlertDialog(errorMessage, () => { });
            return;
        }

        PanelManager.Instance.Show<ConfirmExpandStoragePanel>("ConfirmExpandStoragePanel", delegate(ConfirmExpandStoragePanel p)
                {
                    PriceModel price = new PriceModel(0, facade.currentUser.capacity.attackerCost, 0);
                    string message = GameString.GetString(Message.Common_msg.CONFIRM_EXPAND_SPECIALIST_STORAGE);
                    p.message = string.Format(message, price.gold, facade.currentUser.capacity.attackerExtend).AddPlural((int)price.gold).AddPlural(facade.currentUser.capacity.attackerExtend, "2");
                    p.goldCost = (int)price.gold;
                    p.currentGold = facade.currentUser.gold;
                    p.type = ConfirmExpandStoragePanel.ExpandStorageType.ATTACKER;
                    p.OnOk += delegate()
                            {
                                PayableResult payCheck = facade.loginUser.IsPayable(price);
                                if (!payCheck)
                                {
                                    ShowInsufficient(payCheck);
                                    return;
                                }
                                p.Lock();
                                Singleton<HttpManager>.I.AddAttackerStorageCapacity((int)price.gold, delegate(StorageCapacityResponseModel m)
                                        {
                                            p.Unlock();
                                            PanelManager.Instance.Show<PanelGeneralAlert>("GeneralAlertPanel", delegate(PanelGeneralAlert pp)
                                                    {
                                                        string msg = GameString.GetString(Message.Common_msg.CONFIRM_EXPANDED_SPECIALIST_STORAGE);
                                                        pp.message = string.Format(msg, m.capacity.attackerCapacity);
                                                    });
                                            facade.loginUser.Pay(price);
                                            facade.loginUser.items.SetCapacityForAttacker(m.capacity.attackerCapacity);
                                            facade.loginUser.capacity.UpdateStorage(m.capacity);
                                        });
                            };
                });
    }
	
    /// <summary>
    /// Shows the thank-you for a visitor, hides it for null, and skips both when it is unassigned.
    /// </summary>
    public void ShowThankYou(Visitor visitor)
	{
		if(this.m_thankYou == null)
		{
			return;
		}
		
    	if(visitor == null)
		{
			m_thankYou.Hide();
		}
		else
		{
			m_thankYou.Set(visitor);
		}
	}
	
	public void UpdateThankYouFollowStatus()
	{
		m_thankYou.OnUpdateFollowStatus();
	}

    /// <summary>
    /// Storage button for the current session: single for solo play, multi for multiplayer, null
    /// when there is no session.
    /// </summary>
    public StorageButtons StorageButton
    {
        get { 
            if (Session.current != null) {
                return (!Session.current.isMulti) ? SingleStorageButton : MultiStorageButton;
            }
            return null;
        }
    }

    /// <summary>
    /// Read-only access to the PvP event header that Setup initialises.
    /// </summary>
    public PvPEventInfoHeader pvpEventInfoHeader
    {
        get { return m_pvpEventInfoHeader; }
    }
}
