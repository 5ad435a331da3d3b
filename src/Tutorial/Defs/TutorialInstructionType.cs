/*
 * Lists tutorial instruction kinds: messages, spotlights and arrows, waits, panel and UI locks,
 * camera moves, character, sound and reward actions. Members take implicit values from NOTHING at
 * 0 upward in declaration order. A member inserted mid-list therefore shifts the value of every
 * member that follows it.
 */
namespace President.Tutorial.Defs {
	public enum TutorialInstructionType {
		/**
		 * 
		 * 何もしない…ちなみにMessage以外は何もしない。つまり対象モードかどうかは関係なし。
		 */
		NOTHING,

		/**
		 * 
		 * メッセージを表示して、タップされるまでスポットライトを中断する。
		 */
		MESSAGE,
		/**
		 * 
		 * メッセージを閉じる
		 */
		HIDE_MESSAGE,
		/**
		 * 
		 * チュートリアル中の暗転を消す
		 */
		UNSPOTLIGHT,
		/**
		 * 
		 * ゲーム内のボタンに対してハイライトを行う
		 */
		SPOTLIGHT_ON_UI,

		/// <summary>
		/// This member's value is 5, placed between the UI spotlight and the building spotlight
		/// members.
		/// </summary>
		SPOTLIGHT_ON_FIELD,
		/**
		 * 
		 * 建物にハイライトを当てる
		 * 
		 * 建物を選択している最中なら、メジャーの表示からハイライトをあてる
		 */
		SPOTLIGHT_ON_BUILDING,
		/**
		 * 建物のマーカーからスポットライトを当てる
		 *
		 */
		SPOTLIGHT_ON_BUILDING_BALLOON,
		/**
		 * 
		 * ハイライトがあたっている状態を解除する。
		 * ハイライト対象以外は暗転します
		 */
		SPOTLIGHT_ON_NOTHING,
		/// <summary>
		/// Store spotlight targets come in this order: item, land, then item info.
		/// </summary>
		SPOTLIGHT_ON_STORE_ITEM,
		SPOTLIGHT_ON_STORE_LAND,
		SPOTLIGHT_ON_STORE_ITEM_INFO,

		SPOTLIGHT_ON_LAND,
		SPOTLIGHT_ON_MOB,
		SPOTLIGHT_MOVE,

		/// <summary>
		/// Both skip members are conditional, one named for a completed state and one for a chosen
		/// company.
		/// </summary>
		SKIP_INSTRUCTION_IF_COMPLETED,
		SKIP_INSTRUCTION_IF_CHOOSED_COMPANY,

		/// <summary>
		/// Mission steps come first, followed by grants named for crystal, gold offset, price, item
		/// and store building price.
		/// </summary>
		MISSION_START,
		MISSION_OPEN,
		MISSION_FINISH,
		ADD_CRYSTAL,
		SET_GOLD_OFFSET,
		ADD_PRICE,
		ADD_ITEM,
		ADD_STORE_BUILDING_PRICE,
		/// <summary>
		/// ビルが少しの電気を持っている + coinを没収
		/// </summary>
		/// <remarks>需要 > 供給</remarks>
		SPOTLIGHT_NEED_POWER,
		/// <summary>
		/// ビルが少しの水を持っている + coinを没収
		/// </summary>
		/// <remarks>需要 > 供給</remarks>
		SPOTLIGHT_NEED_WATER,
		/// <summary>
		/// ビルが少しの電気を持っている(スポットライト) + coinを没収
		/// </summary>
		SPOTLIGHT_LESS_ENERGY,
		SPOTLIGHT_ON_TROUBLEE,
		SPOTLIGHT_GROWING_HOUSE,
		SPOTLIGHT_ON_PRODUCE_PANEL,
		/// <summary>
		/// 建物にマーキング
		/// </summary>
		FOCUS_EFFECT_BUILDING,
		/// <summary>
		/// As named, END_FOCUS_EFFECT closes the effect that FOCUS_EFFECT_BUILDING above starts.
		/// </summary>
		END_FOCUS_EFFECT,
		SCROLL_LOCK,
		UNLOCK_INFO_BTN,

		/// <summary>
		/// The arrow targets mirror many spotlight targets, such as UI, building, balloon and mob.
		/// </summary>
		ARROW_ON_UI,
		ARROW_ON_STORE_CATEGORY,
		ARROW_ON_STORE_ITEM,
		// 選択対象に矢印を出す
		ARROW_ON_BUILDING,
		ARROW_ON_SKILL_BUILDING,
		ARROW_ON_BUILDING_BALLOON,
		ARROW_ON_GRID,
		ARROW_ON_MOB,
		/// <summary>
		/// 矢印を消す
		/// </summary>
		CLEAR_ARROWS,

		/// <summary>
		/// 設置予定のパネルを後ろのものとすり替える
		/// </summary>
		SELECT_BUILDING,
		/// <summary>
		/// 選択中を強制解除する
		/// </summary>
		UNSELECT_BUILDING,
		SELECT_TEMPORARY_BUILDING,

		/// <summary>
		/// Each schedule member names one store target: building item, gacha item, land item or
		/// category.
		/// </summary>
		SCHEDULE_SELECT_STORE_BUILDING_ITEM,
		SCHEDULE_SELECT_STORE_GACHA_ITEM,
		SCHEDULE_SELECT_STORE_LAND_ITEM,
		SCHEDULE_SELECT_STORE_CATEGORY,
		STORE_SCROLL_LOCKER,
		STORE_SET_HIGHLIGHT_BUILDING_INFO,
		CHANGE_STORE_CATEGORY,

		/// <summary>
		/// This begins the main WAIT_FOR_ block, and other WAIT_FOR_ members appear further down
		/// the list.
		/// </summary>
		WAIT_FOR_SECONDS,
		WAIT_FOR_TOUCH,
		WAIT_FOR_BUY_BUILDING,
		WAIT_FOR_BUILDING_EVENT,
		WAIT_FOR_BUILDINGS_EVENT,
		WAIT_ANY_INSTRUCTIONS,
		/// <summary>
		/// おおもとボタン(設計図作成上)を押すまで待つ
		/// </summary>
		WAIT_FOR_GRID_FACADE_NORMAL,
		/// <summary>
		/// 区画作成ボタンを押すまで待つ
		/// </summary>
		WAIT_FOR_GRID_FACADE_PLOT,
		/// <summary>
		/// 建物をタップするまで待つ
		/// </summary>
		WAIT_FOR_TOUCH_BUILDING,
		/// <summary>
		/// 建物をタップするまで待つ
		/// </summary>
		WAIT_FOR_TOUCH_SKILL_BUILDING,
		WAIT_FOR_TOUCH_INFOBTN,
		WAIT_FOR_TOUCH_UI_BUTTON,
		WAIT_FOR_VIEW_MODE_ON,
		/// <summary>
		/// ゲームの舞台が待機状態があるなら、それになるまで待つ
		/// </summary>
		WAIT_FOR_GUI_EVENT_QUEUE_READY,

		WAIT_FOR_MULTI,
		WAIT_FOR_MULTI_FINISH,

		WAIT_FOR_STATE_GACHA,
		WAIT_FOR_STATE_IN_GAME,

		FINISH_NOW_OR_WAIT,

		WAIT_FOR_LOAD_FRIEND_LIST,

		ANIMATE_FINGER,
		HIDE_FINGER,

		/// <summary>
		/// Each lock member has an unlock partner, and the LOCK_ALL_GAME_UI pair covers the whole
		/// game UI.
		/// </summary>
		PANEL_SHOW,
		PANEL_HIDE,
		SWITCH_PANEL_ACTIVE,
		MISSION_PANEL_SHOW,
		BUILD_PANEL_SHOW,
		AGREEMENT_PANEL_SHOW,
		LOCK_GAME_UI,
		UNLOCK_GAME_UI,
		LOCK_GAME_UI_INPUT,
		UNLOCK_GAME_UI_INPUT,
		LOCK_GAME_UI_ELEMENT,
		UNLOCK_GAME_UI_ELEMENT,
		LOCK_ALL_GAME_UI,
		UNLOCK_ALL_GAME_UI,
		PSEUDO_LOGIN,
		PSEUDO_ATTACK_LOGIN,

		/// <summary>
		/// FADEOUT_PENNY and FADEOUT_DESTROY_PENNY are members separate from the generic FADE_OUT.
		/// </summary>
		FADE_IN,
		FADE_OUT,
		FADEOUT_PENNY,
		FADEOUT_DESTROY_PENNY,
		GRID_FACADE_NORMAL,
		CONNECT_NEAREST_ROAD,

		FINISH_SESSION,
		SINGLE_LOGIN,

		/// <summary>
		/// PROMOTE and a lock and unlock pair come first, then three FORCE_ members for completion,
		/// collection and buyout completion.
		/// </summary>
		PROMOTE,
		LOCK_PROMOTION,
		UNLOCK_PROMOTION,
		FORCE_COMPLETABLE,
		FORCE_COLLECTABLE,
		FORCE_BUYOUT_COMPLETABLE,

		FORWARD_TUTORIAL,

		WAIT_FOR_PANEL_SHOW,
		WAIT_FOR_PANEL_HIDE,

		/// <summary>
		/// The PvP members are three show steps followed by two storage steps.
		/// </summary>
		PVP_SHOW_BATTLE_MEMBERS,
		PVP_SHOW_STAFFS,
		PVP_SHOW_MINI_MISSIONS,
		PVP_ADD_STORAGE,
		PVP_UPDATE_STORAGE,

		/// <summary>
		/// FADEIN_PENNY and FADEIN_TALKMAN below match names in MessagePresenter.
		/// </summary>
		CREATE_CHARACTER,
		DESTROY_CHARACTER,
		SET_CHARACTER_MOTION,
		SET_CHARACTER_SPEAK,
		STOP_CHARACTER_SPEAK,
		FADEIN_PENNY,
		FADEIN_TALKMAN,

		/// <summary>
		/// Feature locks come in single and ALL variants, both for locking and for unlocking.
		/// </summary>
		LOCK_FEATURE,
		LOCK_ALL_FEATURE,
		UNLOCK_FEATURE,
		UNLOCK_ALL_FEATURE,

		INPUT_NAME,
		CAMERA_MOVE,
		CAMERA_MOVE_BUILDING,
		CAMERA_MOVE_SKILL_BUILDING,
		CAMERA_SHAKE,

		/// <summary>
		/// The view mode members and the level-up members each come as an on and off pair.
		/// </summary>
		VIEW_MODE_ON,
		VIEW_MODE_OFF,
		STOP_LEVEL_UP,
		OPEN_LEVEL_UP,

		BUILD_TIME_CHANGE,
		ACTIVE_SKILL_TIME_CHANGE,

		ADD_PEOPLE,

		BUILD_GENERATE_SPRITE_CHANGE,
		RESET_FASTFORWARD_PEOPLE,

		ACTION_SENDER_LOCK,

		ZOOM_BUILDING,
		ZOOM_BUILDING_DIFF,

		MOVE_AND_ZOOM_CAMERA,
		END_CAMERA,

		/// <summary>
		/// Balloon members pair FALSE with ACTIVE, once per building and once for all, and an
		/// effect pair follows.
		/// </summary>
		BALLOON_FALSE,
		BALLOON_ACTIVE,

		BALLOON_FALSE_ALL,
		BALLOON_ACTIVE_ALL,

		BALLOON_EFFECT_FALSE,
		BALLOON_EFFECT_TRUE,

		INPUT_SELECT_FIELD,

		/// <summary>
		/// ADD_MOB and REMOVE_MOB form a pair, and the mob balloon waits follow them.
		/// </summary>
		ADD_MOB,
		REMOVE_MOB,

		/**
		 * モブの吹き出しがタップされまで待つ
		 */
		WAIT_FOR_OPEN_MOB_BALLOON,

		/**
		 * モブの吹き出しが閉じられるまで待つ
		 */
		WAIT_FOR_CLOSE_MOB_BALLOON,

		/**
		 * モブをタップしたのと同じ判定を使う(エフェクトも出る)
		 */
		MOB_TAP_REWARD_EFFECT,

		/// <summary>
		/// These are a change member and a reset member for the user name.
		/// </summary>
		CHNAGE_USER_NAME,
		RESET_USER_NAME,

		/// <summary>
		/// UI パネル全部を無効に
		/// </summary>
		LOCK_PANEL_UI,
		/// <summary>
		/// UI パネル全部を有効に
		/// </summary>
		UNLOCK_PANEL_UI,
		/// <summary>
		/// 複数ある場合それを考えない
		/// </summary>
		LOCK_PANEL_UI_SINGLE,

		/// <summary>
		/// 強制的にアップパネルを出す
		/// </summary>
		SHOW_LEVEL_UP_PANEL,

		/// <summary>
		/// ラインを任意のビルに設定
		/// </summary>
		SET_RESOURCE_LINE,
		/// <summary>
		/// ライン情報全消し
		/// </summary>
		CLEAR_ALL_RESOURCE_LINES,

		/// <summary>
		/// A set and clear pair for the field range comes first, then effect, happening and check
		/// members.
		/// </summary>
		SET_FIELD_RANGE,
		CLEAR_FIELD_RANGE,

		BUILD_COMPLETE_EFFECT,
		HAPPENING_ACTIVE,

		CHECK_BUILDING, // 本社建物チェック

		SHOW_COIN_EFFECT,
		SHOW_BP_EFFECT,

		SCENE_COMPLETE,

		/**
		 * 建設条件：本社建設完了済なら強制的にチュートリアルを終了させる
		 */
		SKIP_TUTORIAL_COMPLETED_TARGET_BUILDING,
		/**
		 * 建設条件："売り切れ"ならチュートリアルを強制的に終了させる
		 */
		SKIP_TUTORIAL_SOLDOUT_TARGET_BUILDING,

		SHOW_GOLD_EFFECT,

		/// <summary>
		/// As named, the goldmine members are create, spotlight, two waits and a check that
		/// finishes the instruction.
		/// </summary>
		CREATE_GOLDMINE,

		START_CREATE_NPC_MOB,
		STOP_CREATE_NPC_MOB,

		SPOTLIGHT_GOLDMINE,
		WAIT_FOR_CREATE_GOLDMINE,
		WAIT_FOR_DELETE_GOLDMINE,

		CHECK_GOLDMINE_AND_FINISH_INSTRUCTION,

		CREATE_HUNT_CAT,

		/// <summary>
		/// The voice members are three play variants, one stop and one release.
		/// </summary>
		SOUND_PLAY_PART_VOICE,
		SOUND_PLAY_TUTORIAL_VOICE,
		SOUND_PLAY_TUTORIAL_OTHER_VOICE,
		SOUND_STOP_TUTORIAL_VOICE,
		SOUND_RELEASE_TUTORIAL_START_VOICE,

		/// <summary>
		/// There are two time scale members: a general one and a SINGLE one.
		/// </summary>
		TIME_SCALE,
		TIME_SCALE_SINGLE,

		INVOKE_EVENT_PANEL,

		GO_NEXT_INSTRUCTION,

		NPC_BUILD,

		LIMIT_PLOT_CUSTOM,

		/// <summary>
		/// The predownload targets are gacha, building and building icon.
		/// </summary>
		PREDOWNLOAD_GACHA,
		PREDOWNLOAD_BUILDING,
		PREDOWNLOAD_BUILDING_ICON,

		WAIT_FOR_DEPLOY_ATTACKER,

		SHOW_PROMOTION, //AvoidPromotionPriceUI表示
		/// <summary>
		/// This is the last member, so appending new members after it leaves every existing value
		/// unchanged.
		/// </summary>
		ATTACKED_MY_CITY,
	}
}
