/*
 * Shared vocabulary for the Models namespace: enums for accounts, tracked actions, abilities,
 * conditions, features, events and logs, plus small interfaces that buildings, users, store items
 * and indexers implement. Nothing here holds state or logic, so there is no call order to keep,
 * and the risk in changing it lies in the numbers. Enums with explicit values keep them when
 * members move. Enums left implicit number their members by position, so inserting or reordering
 * one shifts every later value. Two enums are marked internal and one interface has no modifier,
 * so those three are visible only inside this assembly.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

namespace President.Models {
    /// <summary>
    /// The explicit values leave 1 and 2 unused, so casting either number gives an AccountType with
    /// no named member rather than an error.
    /// </summary>
    public enum AccountType {
        GUEST = 0,
        PRESIDENT = 3,
        GOOGLE = 4,
        FACEBOOK = 5,
    }

    /// <summary>
    /// Every member has an explicit value, running without gaps from None at 0 to
    /// Tutorial_collectItem at 202, so new actions need 203 or higher. Reusing a number would make
    /// two names compare equal.
    /// </summary>
    public enum ActionType {
        /// <summary>
        /// None is 0, so it is also the value of default(ActionType) and of any unset field of this
        /// type.
        /// </summary>
        None = 0,
        Log_create = 1,
        Tutorial_complete = 2,
        Area_create = 3,
        Area_extend = 4,
        Area_extendByCoin = 5,
        Area_release = 6,
        Area_finish = 7,
        Area_updateInsufficientResources = 8,
        Building_create = 9,
        Building_createWithGold = 10,
        Building_complete = 11,
        Building_completeWithGold = 12,
        Building_update = 13,
        Building_delete = 14,
        Building_collect = 15,
        Building_collectItem = 16,
        Product_create = 17,
        Product_createWithGold = 18,
        Product_upgrade = 19,
        Product_collect = 20,
        Building_createPromote = 21,
        Building_createPromoteWithGold = 22,
        Building_createLevelUp = 23,
        Building_createLevelUpWithGold = 24,
        Building_completePromote = 25,
        Building_completePromoteWithGold = 26,
        Building_completeLevelUp = 27,
        Building_completeLevelUpWithGold = 28,
        Building_fasterLevelUpWithTicket = 29,
        Building_demote = 30,
        Building_fasterCompleteWithTicket = 31,
        Building_fasterPromoteWithTicket = 32,
        Building_left = 33,
        Building_completeShipping = 34,
        Building_cancelShipping = 35,
        Building_completeShippingWithGold = 36,
        Building_updateShippingWithGold = 37,
        Building_collectOffline = 38,
        Building_collectItemOffline = 39,
        Happening_create = 40,
        Happening_cancel = 41,
        Happening_complete = 42,
        Happening_failed = 43,
        Happening_friendSupport = 44,
        Happening_send = 45,
        Happening_prevention = 46,
        Happening_movableCreate = 47,
        Happening_movableComplete = 48,
        Happening_movableFailed = 49,
        Happening_movableSupport = 50,
        Happening_movableMoved = 51,
        Happening_movableMoveDestroyed = 52,
        Happening_movableDestroyStart = 53,
        Happening_movableDestroyEnd = 54,
        Building_completeHappeningWithGold = 55,
        Building_changeTheme = 56,
        Building_boostCoinWithGold = 57,
        Building_fasterCoinWithTicket = 58,
        Building_boostAllCoinWithGold = 59,
        Building_fasterProductWithTicket = 60,
        Building_boostCollectItemWithGold = 61,
        Building_fasterCollectItemWithTicket = 62,
        Building_boostSkillCoolTimeWithGold = 63,
        Building_fasterSkillCoolTimeWithTicket = 64,
        Product_boostWithGold = 65,
        BuildingObject_releaseObject = 66,
        BuildingObject_releaseObjectWithGold = 67,
        BuildingObject_releaseBuilding = 68,
        BuildingObject_damageObject = 69,
        BuildingObject_damageObjectWithGold = 70,
        BuildingSkill_happeningSupport = 71,
        BuildingSkill_boostBuyoutComplete = 72,
        BuildingSkill_boostCoinCommercial = 73,
        BuildingSkill_resetCollectCoinCommercial = 74,
        BuildingSkill_increaseBuyoutCoin = 75,
        BuildingSkill_collectCoinCommercialLogout = 76,
        BuildingSkill_protectMeteorite = 77,
        BuildingSkill_moveCoinfFromSingle = 78,
        BuildingSkill_createMeteorite = 79,
        BuildingSkill_protectBuyout = 80,
        BuildingSkill_reduceHappeningHp = 81,
        BuildingSkill_highSpeedCollectCoin = 82,
        BuildingSkill_getCoinNumberOfCommercial = 83,
        BuildingSkill_getCoinRangePeople = 84,
        BuildingSkill_getCoinTotalPeople = 85,
        BuildingSkill_collectTax = 86,
        BuildingSkill_getCoinAllRangeCommercial = 87,
        BuildingSkill_getCoinRangeCommercial = 88,
        BuildingSkill_getCoinRangeHouseSquares = 89,
        BuildingSkill_getCoinBaseBuildingRank = 90,
        BuildingSkill_getRandomItem = 91,
        BuildingSkill_BoostBuildingCompleteTime = 92,
        BuildingSkill_boostBuildingCompleteTimeByRate = 93,
        BuildingSkill_takeHappening = 94,
        BuildingSkill_takePvpRandomEvent = 95,
        BuildingSkill_miningFever = 96,
        BuildingSkill_destroyBuildingObjectRandom = 97,
        BuildingSkill_finishAllProductGenerateItem = 98,
        BuildingSkill_forceCancelBuyout = 99,
        BuildingSkill_autoCollectOther = 100,
        BuildingSkill_completeBuildingRandom = 101,
        BuildingSkill_boostActiveSkillCoolTime = 102,
        BuildingSkill_startGenerateAttacker = 103,
        BuildingSkill_snatchBuildings = 104,
        Ability_areaComplete = 105,
        Ability_buildingComplete = 106,
        Ability_collectMerchantCoin = 107,
        Ability_meteorite = 108,
        Ability_buildingRepair = 109,
        Ability_buildingRepairWithGold = 110,
        Buyout_create = 111,
        Buyout_createByUser = 112,
        Buyout_complete = 113,
        Buyout_completeByUser = 114,
        Buyout_cancel = 115,
        Buyout_cancelByUser = 116,
        Buyout_remove = 117,
        Buyout_opposed = 118,
        Buyout_boostCoolTimeBuyoutWithGold = 119,
        MobMessage_reward = 120,
        Mission_start = 121,
        Mission_update = 122,
        Mission_complete = 123,
        Mission_delivery = 124,
        Scene_complete = 125,
        AreaMission_complete = 126,
        Staff_create = 127,
        Staff_open = 128,
        Staff_contract = 129,
        Staff_abort = 130,
        Staff_expire = 131,
        Staff_createEventPanel = 132,
        StorageBuilding_add = 133,
        StorageBuilding_addByRange = 134,
        StorageBuilding_remove = 135,
        StorageBuilding_sell = 136,
        StorageBuilding_convert = 137,
        StorageBuilding_buyWithGold = 138,
        MiniMission_achieve = 139,
        User_levelup = 140,
        User_sellItem = 141,
        User_buyItem = 142,
        User_updateLastPeople = 143,
        User_vipLevelup = 144,
        EventPanel_start = 145,
        EventPanel_coinHalf = 146,
        EventPanel_coinZero = 147,
        EventPanel_coinIncrease = 148,
        EventPanel_coinDecrease = 149,
        EventPanel_buildingLevelMax = 150,
        EventPanel_buildingLevelOne = 151,
        EventPanel_buildingChangeOwner = 152,
        EventPanel_buildingBomb = 153,
        Social_selectCapsule = 154,
        Social_openCapsule = 155,
        Social_collectVein = 156,
        Social_sendMessage = 157,
        Social_beginWriteMessage = 158,
        Social_endWriteMessage = 159,
        Social_move = 160,
        Social_mobTap = 161,
        Social_mobRewardNotify = 162,
        Social_thankYou = 163,
        Surprise_send = 164,
        Surprise_tap = 165,
        Surprise_complete = 166,
        Surprise_open = 167,
        Hunt_sync = 168,
        Hunt_tap = 169,
        Hunt_update = 170,
        Hunt_missTap = 171,
        Hunt_send = 172,
        Social_sendBoost = 173,
        Social_recvBoost = 174,
        Social_goBack = 175,
        Team_levelup = 176,
        Team_finish = 177,
        Team_progress = 178,
        Reserve_execute = 179,
        Attacker_put = 180,
        Attacker_changeTarget = 181,
        Attacker_changeTargetDefender = 182,
        Attacker_changePath = 183,
        Attacker_attack = 184,
        Attacker_attackDefender = 185,
        Attacker_finish = 186,
        Attacker_takeHappening = 187,
        Attacker_collectCoin = 188,
        Attacker_collectItem = 189,
        Attacker_putDefender = 190,
        Attacker_reportDefenseBuilding = 191,
        Attacker_explodeMine = 192,
        Attacker_buildingBreakdown = 193,
        Attacker_buildingRecovery = 194,
        Attacker_buildingAbilityComplete = 195,
        Attacker_ownerLogin = 196,
        Attacker_levelUp = 197,
        Attacker_generate = 198,
        Mining_ownerReward = 199,
        /// <summary>
        /// Tutorial_collectItem at 202 comes after Combined and Error, so the Tutorial_ names do
        /// not form one block of numbers: Tutorial_complete is 2.
        /// </summary>
        Combined = 200,
        Error = 201,
        Tutorial_collectItem = 202,
    }

    /// <summary>
    /// Internal, with explicit values from NONE at 0 to MOVE_PRICE_CHANGE at 4; code outside this
    /// assembly cannot name it.
    /// </summary>
    internal enum AreaAbilityType {
        NONE = 0,
        BUYOUT_PRICE_CHANGE = 1,
        COLLECT_LOGOUT_COIN_COMMERCE = 2,
        METEORITE = 3,
        MOVE_PRICE_CHANGE = 4,
    }

    /// <summary>
    /// Internal, with explicit values 0 to 9 and no gaps; NONE at 0 is the default for an unset
    /// field.
    /// </summary>
    internal enum BuildingAbilityType {
        NONE = 0,
        BROKEN = 1,
        FIRE = 2,
        MONSTER_BROKEN = 3,
        MONSTER_HALF_BROKEN = 4,
        HIGH_SPEED_COLLECT_COIN = 5,
        AUTO_COLLECT_OTHER = 6,
        DEFENSE_BUILDING = 7,
        GENERATE_ATTACKER = 8,
        INVOKE_DEFENSE_SKILL_COMPLETE = 9,
    }

    /// <summary>
    /// Implicit values, with ANY at 0, so default(BuildingMatcherState) is ANY, not COMPLETED or
    /// INCOMPLETED.
    /// </summary>
    public enum BuildingMatcherState {
        ANY,
        COMPLETED,
        INCOMPLETED,
    }

    /// <summary>
    /// Implicit values, with ANY at 0 and PRODUCTING at 1; the default is ANY.
    /// </summary>
    public enum BuildingProductState {
        ANY,
        PRODUCTING,
    }

    /// <summary>
    /// Implicit numbering from NONE at 0 to MENU at 4; reordering the members changes their
    /// numbers.
    /// </summary>
    public enum BuildingType {
        NONE,
        OBJECT,
        USER,
        SQUARE,
        MENU,
    }

    /// <summary>
    /// Numbering is implicit, so each member's value is its position. NOT_IMPLEMENTED is 0 and
    /// therefore the default; NONE is not 0 but 80; SUPPORTING_BUILDING, the last member, is 104.
    /// Inserting a member anywhere shifts every member after it, so new members belong at the end
    /// wherever these numbers are stored or compared.
    /// </summary>
    public enum ConditionType {
        NOT_IMPLEMENTED,
        MISSION,
        SCENE,
        COIN,
        BATTLEPOINT,
        GOLD,
        ITEM,
        BUILDING,
        BUILDING_PARAM,
        CREATE_BUILDING,
        READY_BUILDING,
        COMPLETE_BUILDING,
        RELEASE_BUILDING,
        ENTRY_BUILDING,
        ENTRY_OBJECT,
        UPGRADE_BUILDING,
        LEVELUP_BUILDING,
        CONNECTED_TO_ROAD_BUILDING,
        NOT_CONNECTED_TO_ROAD_BUILDING,
        PEOPLE,
        UNDER_VALUE_POPULATION,
        PEOPLE_RANGE,
        LEVEL,
        ELECTRICITY,
        WATER,
        BUYOUT,
        BUYOUTBATTLEFIRST,
        BUYOUTBATTLELAST,
        MOB_TAP,
        MOB_RECOVER_STALL,
        MOB_BALLOON,
        SHOP_BUTTON,
        SHORTAGE_WATER,
        SHORTAGE_ELECTRICITY,
        SHORTAGE_RESOURCES,
        ENOUGH_WATER,
        ENOUGH_ELECTRICITY,
        ENOUGH_RESOURCES,
        SHORTAGE_COIN,
        CREATE_HAPPENING,
        HAS_HAPPENING,
        COMPLETE_HAPPENING,
        CREATE_PRODUCT,
        COMPLETE_PRODUCT,
        FOLLOW,
        SEND_GIFT,
        START_PLOT_BUILDING,
        COMPLETE_BUILDING_CATEGORY_GROUP,
        NEVER,
        TAP_OBSTACLE,
        RATE,
        SUPPORTED_BUILDING,
        UNSUPPORTED_BUILDING,
        RELEASE_OBSTACLE,
        MOVE_BUILDING,
        LAND_RANGE,
        POWERUP_WATER,
        TRAVEL,
        POPULATION,
        PROMOTE_BUILDING,
        PASSIVE_SKILL_BUILDING,
        HAS_BROKEN,
        HAS_NOT_BROKEN,
        HAS_SURPRISE,
        HAS_NOT_SURPRISE,
        IS_MULTI,
        IS_PSEUDO,
        IS_MYCITY,
        IS_OTHERCITY,
        TUTORIAL_MULTI_ROOM_ID,
        MAIN_STATE,
        HAS_HUNT,
        HAS_NOT_HUNT,
        TARGET_BUILDING_PEOPLE,
        HAS_EFFECTIVE_BUILDING_ID,
        HAS_EFFECTIVE_BUILDING_TYPE,
        CAN_EVOLVE_HOUSE,
        HAS_OVER_PEOPLE_RATE,
        TO_PROGRESS_TIME,
        FROM_PROGRESS_TIME,
        /// <summary>
        /// This member sits at position 80; a zeroed or unset ConditionType reads as
        /// NOT_IMPLEMENTED, not as NONE.
        /// </summary>
        NONE,
        HAS_SUPPORT_BUILDING_ID,
        HAS_SUPPORT_BUILDING_TYPE,
        PLACE_FIELD_TYPE_BUILDING,
        AREA,
        HAS_PLACE_FIELD_TYPE_BUILDING,
        MOB_TYPE_TAP,
        SHOW_RANKING,
        USE_VIEWMODE,
        VISIT_FRIEND,
        ROB_COIN,
        ROB_ITEM,
        DO_REVENGE,
        CONNECT_FACEBOOK,
        CREATE_ATTACKER,
        HARVEST_VEGETABLES,
        REMOVE_FRIENDS_TRASH,
        ATTACK_COUNT,
        PVP_COUNT,
        HAPPENING_FIRE,
        HAPPENING_INFRA_DOWN,
        HAPPENING_DISEASE,
        COMPLETE_AUTOGENERATED_PRODUCT,
        SHARE_LANDSCAPE,
        SUPPORTING_BUILDING,
    }

    /// <summary>
    /// BUILDING and BUILDING_PARAM are fixed at 0 and 1; MISSING is left implicit and so takes 2.
    /// </summary>
    public enum DeckEntryState {
        BUILDING = 0,
        BUILDING_PARAM = 1,
        MISSING,
    }

    /// <summary>
    /// Explicit values 0 to 3 for UL, UR, BL and BR; the default is UL.
    /// </summary>
    public enum Direction {
        UL = 0,
        UR = 1,
        BL = 2,
        BR = 3,
    }

    /// <summary>
    /// Two implicit members, SELF at 0 and OTHER at 1; the default is SELF.
    /// </summary>
    public enum EffectedBuildingType {
        SELF,
        OTHER,
    }

    /// <summary>
    /// Implicit values from NONE at 0 to BUILDING_BOMB_SINGLE at 9. These are separate from the
    /// EventPanel_ entries in ActionType, which use 145 to 153, so casting from one enum to the
    /// other gives unrelated members.
    /// </summary>
    public enum EventPanelType {
        NONE,
        COIN_HALF,
        COIN_ZERO,
        COIN_INCREASE,
        COIN_DECREASE,
        BUILDING_LEVEL_MAX,
        BUILDING_LEVEL_ONE,
        BUILDING_CHANGE_OWNER,
        BUILDING_BOMB,
        BUILDING_BOMB_SINGLE,
    }

    /// <summary>
    /// Implicit values from NONE at 0 to CAPTURE_EVOLUTION at 5.
    /// </summary>
    public enum EventTriggerType {
        NONE,
        CAPTURE_FIRST,
        CAPTURE_AMOUNT,
        CAPTURE_GENRE_COMPLETE,
        CAPTURE_ALL_COMPLETE,
        CAPTURE_EVOLUTION,
    }

    /// <summary>
    /// Implicit values: NOTIMPL is 0, CAPTURE is 1 and SHOP is 2; NOTIMPL is the default.
    /// </summary>
    public enum EventType {
        NOTIMPL,
        CAPTURE,
        SHOP,
    }

    /// <summary>
    /// Forty-two members, numbered implicitly 0 to 41. The enum has no NONE member, so
    /// MOVE_BUILDING at 0 is also the default.
    /// </summary>
    public enum FeatureType {
        MOVE_BUILDING,
        PRODUCE,
        CHANGE_GENERATE_SPRITE,
        CANCEL_COMPLETE_BUILDING,
        SELL_BUILDING,
        STORAGE_BUILDING,
        CANCEL_PLOT,
        COMMIT_PLOT,
        ROTATE_PLOT,
        ACCEPT_MISSION,
        LIMIT_PLOT_AROUND_ROAD,
        LIMIT_PLOT_AROUND_HOUSE,
        LIMIT_PLOT_AROUND_RESOURCES,
        LIMIT_PLOT_CUSTOM,
        FORCE_BUYOUT_SUCCESS,
        SELECT_BUILDING,
        UNSELECT_BUILDING,
        SELECT_FIELD,
        LIFTUP_ANIMATED_BUTTONS,
        GET_STAFF,
        HIDE_PANEL,
        AUTO_FOCUS_PLACABLE_POSITION,
        COLLECT_MOB,
        QUICK_FINISH_NOW,
        SHOW_QUEST_CLEAR,
        BUY_FREE,
        DRAG_BUILDING,
        MOVE_CAMERA,
        SHORTAGE_COLLECT,
        GRID_INPUT,
        COLLECT_INPUT,
        ACTIVE_SKILL,
        BUYOUT,
        OPEN_GACHA,
        USE_GOLD,
        COMPLETE_BUILDING,
        BACK,
        LEVELUP_BUILDING,
        HIDE_PLOT_BUTTON,
        CREATE_MOB,
        SCHEDULE_OPEN_BUILDING_STORAGE,
        BUY_COIN,
    }

    /// <summary>
    /// The only member is NONE, at 0.
    /// </summary>
    public enum FriendNodeStatus {
        NONE,
    }

    /// <summary>
    /// NORMAL is 0 and RIVER is 1; IGroundInformationProvider.GetAt returns one of these for each
    /// cell.
    /// </summary>
    public enum GroundType {
        NORMAL,
        RIVER,
    }

    /// <summary>
    /// Implicit values from NOT_TRIGGER at 0 to COMPLETE at 2.
    /// </summary>
    public enum HappeningMobType {
        NOT_TRIGGER,
        DURING,
        COMPLETE,
    }

    /// <summary>
    /// Implicit values from NONE at 0 to MOVABLE at 2.
    /// </summary>
    public enum HappeningTargetType {
        NONE,
        BUILDING,
        MOVABLE,
    }

    /// <summary>
    /// A set of Vector2 cells that can be enumerated, counted and tested with Contains, plus a
    /// connected flag.
    /// </summary>
    public interface IArea : IEnumerable<Vector2> {
        bool connected { get; }
        bool Contains(Vector2 pos);
        int Count { get; }
    }

    /// <summary>
    /// Read-only building view that combines the def and parameter contracts with position,
    /// rotation, range, asset and visibility data; OnEvent lets listeners subscribe to
    /// BuildingModel.Event notifications.
    /// </summary>
    public interface IBuildingModel : IHasBuildingDef, IHasBuildingParameter {
        event Action<BuildingModel.Event> OnEvent;
        string name { get; }
        bool isRoad { get; }
        bool isBridge { get; }
        bool isCollectable { get; }
        double increaseCoin { get; }
        Vector2 pos { get; }
        bool rotation { get; }
        Vector2 effectRange { get; }
        AssetLocation baseAsset { get; }
        AssetLocation materialAsset { get; }
        bool visible { get; }
    }

    /// <summary>
    /// Pairs a source BuildingModel with a pos and a rotation, all read-only.
    /// </summary>
    public interface IBuildingMoving {
        BuildingModel source { get; }
        Vector2 pos { get; }
        bool rotation { get; }
    }

    /// <summary>
    /// A store item that also names the BuildingDef it offers.
    /// </summary>
    public interface IBuildingStoreItem : IStoreItem {
        Defs.BuildingDef building { get; }
    }

    /// <summary>
    /// Looks up an object by hash string and returns it typed as object.
    /// </summary>
    public interface IGetObjectByHash {
        object GetObjectByHash(string hash);
    }

    /// <summary>
    /// Returns the GroundType at the integer cell coordinates x and y.
    /// </summary>
    public interface IGroundInformationProvider {
        GroundType GetAt(int x, int y);
    }

    public interface IHasBuildingDef {
        Defs.BuildingDef def { get; }
    }

    public interface IHasBuildingParameter {
        Defs.BuildingParameterDef buildingParam { get; }
    }

    /// <summary>
    /// This top-level interface has no access modifier, so it is internal; its isTrigger method
    /// keeps the lower-case name it is declared with.
    /// </summary>
    interface IHasEventTriggerBuilding {
        bool isTrigger(Defs.BuildingParameterDef param);
    }

    public interface IHasHash {
        string hash { get; }
    }

    /// <summary>
    /// coin and battlePoint have setters while gold is read-only, so through this interface only
    /// coin and battlePoint can be changed.
    /// </summary>
    public interface IHasMoney {
        int coin { get; set; }
        int gold { get; }
        int battlePoint { get; set; }
        Items items { get; }
    }

    /// <summary>
    /// Read-only host and token strings for the multiplayer setting.
    /// </summary>
    public interface IHasMultiPlaySetting {
        string host { get; }
        string token { get; }
    }

    public interface IHasPrice {
        PriceModel price { get; }
    }

    public interface IHasRank {
        int rank { get; set; }
    }

    public interface IHasRate {
        float rate { get; }
    }

    /// <summary>
    /// Exposes an Executor&lt;UserModel&gt; and a separate GetProxyUser lookup.
    /// </summary>
    public interface IHasUserExecutor {
        Executor<UserModel> executor { get; }
        UserModel GetProxyUser();
    }

    public interface IHasUserId {
        int id { get; }
    }

    /// <summary>
    /// version is read-only; UpdateVersion and RestoreVersion are the only members this interface
    /// offers for changing it.
    /// </summary>
    public interface IHasVersion {
        int version { get; }
        void UpdateVersion();
        void RestoreVersion();
    }

    public interface IHashSettable {
        void SetHash(string hash);
    }

    /// <summary>
    /// The smallest user contract, with a read-only id and name; IUserRelationshipModel builds on
    /// it.
    /// </summary>
    public interface IMinimumUserModel {
        int id { get; }
        string name { get; }
    }

    public interface IOwnedByUser {
        Users.Ref user { get; }
    }

    /// <summary>
    /// Chooses a target BuildingModel for a given UserModel.
    /// </summary>
    public interface IPlacementCondition {
        BuildingModel GetTarget(UserModel user);
    }

    public interface ISessionCreationHandler {
        void OnSessionCreate();
    }

    /// <summary>
    /// Adds an id and a StoreCategoryDef category to the IStoreItem members.
    /// </summary>
    public interface IStoreDef : IStoreItem {
        int id { get; }
        Defs.StoreCategoryDef category { get; }
    }

    /// <summary>
    /// Shared store item data. The price is asked for with a UserModel, unlike the other members,
    /// which take no user.
    /// </summary>
    public interface IStoreItem {
        string name { get; }
        Defs.LevelDef requiredLevel { get; }
        Defs.VipLevelDef requiredVipLevel { get; }
        SpriteRepresentation icon { get; }
        DateTime startAt { get; }
        DateTime endAt { get; }
        PriceModel GetPrice(UserModel user);
    }

    /// <summary>
    /// Storage and promotion tracking calls: moving a building into storage or out of it, deleting
    /// a count from storage, and promoting one building with a set of material buildings.
    /// </summary>
    public interface ITracker {
        void MoveToStorage(BuildingModel building);
        void RemoveFromStorage(Defs.BuildingParameterDef param, BuildingModel building);
        void DeleteFromStorage(Defs.BuildingParameterDef param, int count);
        void Promote(BuildingModel b1, IEnumerable<BuildingModel> materials);
    }

    /// <summary>
    /// Add, Remove and a plain Dispose method; because the interface does not extend IDisposable, a
    /// using statement cannot take it.
    /// </summary>
    public interface IUserBuildingIndexer {
        void Add(BuildingModel model);
        void Remove(BuildingModel model);
        void Dispose();
    }

    /// <summary>
    /// The same Add, Remove and Dispose shape as IUserBuildingIndexer, but for ItemModel, and it
    /// also does not extend IDisposable.
    /// </summary>
    public interface IUserItemIndexer {
        void Add(ItemModel item);
        void Remove(ItemModel item);
        void Dispose();
    }

    /// <summary>
    /// Adds follow and follower flags, a region and an areaId to the id and name from
    /// IMinimumUserModel.
    /// </summary>
    public interface IUserRelationshipModel : IMinimumUserModel {
        bool follow { get; }
        bool follower { get; }
        string region { get; }
        int areaId { get; }
    }

    /// <summary>
    /// An IUserBuildingIndexer that also returns a List&lt;BuildingModel&gt; for a user, looked up
    /// by Users.Ref or by UserModel.
    /// </summary>
    public interface IUserResolvable : IUserBuildingIndexer {
        List<BuildingModel> this[Users.Ref user] { get; }
        List<BuildingModel> this[UserModel user] { get; }
    }

    /// <summary>
    /// Generic form: T must be a class that is itself an IUserBuildingIndexer, so each result for a
    /// user accepts Add, Remove and Dispose just as the outer indexer does.
    /// </summary>
    public interface IUserResolvable<T> : IUserBuildingIndexer where T : class, IUserBuildingIndexer {
        T this[Users.Ref user] { get; }
        T this[UserModel user] { get; }
    }

    /// <summary>
    /// Implicit values from NONE at 0 to HAPPENING at 3.
    /// </summary>
    public enum InAppNotificationType {
        NONE,
        LOGIN,
        VISIT,
        HAPPENING,
    }

    /// <summary>
    /// Implicit values from NONE at 0 to MAIL at 6.
    /// </summary>
    public enum LogCategory {
        NONE,
        FRIEND,
        PANIC,
        NEWS,
        EVENT,
        MATCHING,
        MAIL,
    }

    /// <summary>
    /// Implicit values from NONE at 0 to PLAGUE at 5; NONE is the default.
    /// </summary>
    public enum LogIcon {
        NONE,
        CAT,
        GOLDMINE,
        CRIME,
        FIRE,
        PLAGUE,
    }
}
