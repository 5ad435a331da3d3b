/*
 * Wraps the game's server calls behind one singleton component. Each public method builds a
 * request object from the President.Models.Apis types, fills it from its arguments, and sends it
 * with Request or RequestWithRetry. The reply goes to the caller's callback, and the method
 * returns a YieldInstruction (or the Api itself for login) so a coroutine can wait on it. Startup
 * goes through HttpManagerStart, which creates a user when no token is saved and logs in
 * otherwise; user creation saves the returned credentials that later calls rely on. Most other
 * methods route failures through HandleError, the room methods turn failures into null, and a few
 * hand the error to the caller. GenSendAction picks the action-sending request type from the
 * current Session's mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Net;
using President.Networking;
using President.Models;
using President.Models.Apis;
using President.Models.Apis.Responses;
using President.Models.Defs;
using President.App;
using MultiPlay = President.Models.Apis.MultiPlay;


public class HttpManager : Singleton<HttpManager>
{
	/// <summary>
	/// Reads ApiRequester's busy flag, so it reports the shared requester's state rather than
	/// anything HttpManager tracks itself.
	/// </summary>
	public bool isWorking { get { return ApiRequester.Instance.isWorking; } }

	/// <summary>
	/// Chooses between account creation and login by whether a token is saved. companyId and
	/// recommendId are only used on the creation path, and isFirstLogin only on the login path. The
	/// returned Api can be passed back as previousApi on a later call, so the next request inherits
	/// its token.
	/// </summary>
	public Api HttpManagerStart (Action<President.Error, SingleLoginModel> callback, Api previousApi, bool isFirstLogin = false, int companyId = 0, int recommendId = 0, bool waitSignal = false) {
		if (string.IsNullOrEmpty(Main.Instance.playerPrefsModel.token)) {
			return CreateUserData (callback, previousApi, companyId, recommendId, waitSignal);
		}

		// The cookie is written to the log only when Property.release is false.
		if (!Property.release) {
			Debug.Log ("Cookie : " + CookieManager.I.Cookie);
		}
		return Login (callback, previousApi, isFirstLogin, waitSignal);
	}
	
	/// <summary>
	/// Only tells whether Unity sees any network at all (Wi-Fi or carrier); a true result says
	/// nothing about whether the server answers.
	/// </summary>
	public bool IsNetwork ()
	{
		Debug.Log("NetWorkHealth:" + Application.internetReachability);
		bool reachable = Application.internetReachability != NetworkReachability.NotReachable;
		// Starts a coroutine that yields once and then ends, so no coroutine is left running on
		// this object.
		StartCoroutine (this.test ());
		return reachable;
	}

	IEnumerator test ()
	{
		while (true) {
			yield return 10;
			yield break;
		}
	}

	/// <summary>
	/// Registers a new account from the unique device id and the install referrer. The credentials
	/// are saved before the caller's callback runs, so the callback can rely on them already being
	/// in place.
	/// </summary>
	Api CreateUserData (Action<President.Error, SingleLoginModel> callback, Api previousApi, int companyId, int recommendId, bool waitSignal)
	{
		var attribute = NetworkNative.getInstallReferrer();
		var createUser = new CreateUser(NetworkNative.getUniqueDeviceId(), attribute, companyId, recommendId);
		createUser.SetWaitSignal(waitSignal);
		createUser.InheritTokenFrom(previousApi)
			.RequestWithRetry<UserCreateResponse>((error, login, www) => {
			// Credentials are stored only on success; on error the callback still fires, with the
			// error and whatever response object came back.
			if(!error.hasError) {
				// The token is read from a response header while the key comes from the response
				// body. Both are written to the player prefs, so the next HttpManagerStart finds a
				// token and takes the Login path instead of creating another user.
				StoreAuthInfo(www.responseHeaders["X-BRAROVIK-BCITY-TOKEN"], login.key);
				StoreSessionInfo(www.responseHeaders["X-BRAROVIK-BCITY-SESSION"]);

				var playerPrefs = Main.Instance.playerPrefsModel;
				// Copies the region held in the player prefs into ApiRequester so later requests
				// use it.
				ApiRequester.Instance.cityRegion = playerPrefs.region;
			}

			callback(error, login);
		});

		return createUser;
	}

	/// <summary>
	/// Overwrites both values and saves the prefs immediately, so the credentials survive a
	/// restart.
	/// </summary>
	public void StoreAuthInfo (string token, string key)
	{
		var playerPrefs = Main.Instance.playerPrefsModel;
		playerPrefs.token = token;
		playerPrefs.key = key;
		playerPrefs.Save ();
	}

	/// <summary>
	/// The session lives only on ApiRequester in memory, unlike the token and key, which are
	/// persisted.
	/// </summary>
	public void StoreSessionInfo (string session)
	{
		ApiRequester.Instance.session = session;
	}

	/// <summary>
	/// Sends the device id and first-login flag. Unlike CreateUserData, it stores no token or
	/// session here and passes the result straight to the callback. The lambda parameter is named
	/// login2 to avoid clashing with the local login.
	/// </summary>
	public Api Login (
		Action<President.Error, SingleLoginModel> callback,
		Api previousApi,
		bool isFirstLogin,
		bool waitSignal)
	{
		var login = new Login(NetworkNative.getUniqueDeviceId(), isFirstLogin);
		login.SetWaitSignal(waitSignal);
		login.InheritTokenFrom(previousApi).RequestWithRetry<SingleLoginModel>((error, login2) => {
			callback(error, login2);
		});

		return login;
	}

	/// <summary>
	/// This and the visit methods below use RequestWithRetry and pass the error through, so the
	/// caller decides how to react to failure.
	/// </summary>
	public YieldInstruction LoginBonus (Action<President.Error, LoginBonusModel> callback)
	{
		return new LoginBonus().RequestWithRetry<LoginBonusModel>((error, loginBonus) => {
			callback(error, loginBonus);
		});
	}

	public YieldInstruction ShowUser (Action<President.Error, FriendLoginModel> callback, int showUserId, int showAreaId)
	{
		var showUser = new ShowFriend {
			userId = showUserId,
			visitAreaId = showAreaId
		};

		return showUser.RequestWithRetry<FriendLoginModel>((error, usershow) => {
			callback(error, usershow);
		});
	}

	public YieldInstruction ShowRivalUser (Action<President.Error, RivalCityLoginModel> callback, int showUserId)
	{
		var showUser = new ShowRivalCity {
			userId = showUserId
		};

		return showUser.RequestWithRetry<RivalCityLoginModel>((error, usershow) => {
			callback(error, usershow);
		});
	}

	public YieldInstruction ShowOfficialUser (Action<President.Error, OfficialCityLoginModel> callback, int showUserId)
	{
		var showUser = new ShowOfficialCity {
			userId = showUserId
		};

		return showUser.RequestWithRetry<OfficialCityLoginModel>((error, usershow) => {
			callback(error, usershow);
		});
	}

	public YieldInstruction JoinMultiArea (Action<President.Error, MultiLoginModel> callback, int multiAreaId, UserModel user)
	{
		// The user's current gold is sent along with the area id when joining.
		return new MultiPlay.Start(multiAreaId, user.gold)
			.RequestWithRetry<MultiLoginModel>((error, login) => {
			callback(error, login);
		});
	}

	/// <summary>
	/// The room methods use plain Request and collapse any error into a null result. Their
	/// callbacks must null-check, and the error never reaches Main's error handlers.
	/// </summary>
	public YieldInstruction CreateRoom (Action<MultiAreaModel> callback, int areaId)
	{
		var create = new CreateMultiArea(areaId);
		return create.Request((error, login) => {
			callback(error.hasError ? null : login);
		});
	}

	public YieldInstruction JoinRoom (Action<MultiAreaModel> callback, int multiAreaId)
	{
		var join = new CreateMultiAreaUser(multiAreaId);
		return join.Request((error, login) => {
			callback(error.hasError ? null : login);
		});
	}

	public YieldInstruction GetRoom (Action<MultiAreaModel> callback, int multiAreaId)
	{
		var get = new GetMultiArea();
		return get.Request((error, login) => {
			callback(error.hasError ? null : login);
		});
	}

	public YieldInstruction GetRoomList (Action<MultiAreaListModel> callback)
	{
		var get = new GetMultiAreaList();
		return get.Request((error, login) => {
			callback(error.hasError ? null : login);
		});
	}

	public YieldInstruction LeaveMultiArea (Action<LeaveUserModel> callback)
	{
		var get = new LeaveMultiArea();
		return get.Request((error, login) => {
			callback(error.hasError ? null : login);
		});
	}

	/// <summary>
	/// Only builds the request object and does not send it. The branches are tested in order, so
	/// the first match wins. For example, a multi session that is pseudo skips the first branch; if
	/// it is also a rival city, it gets ExecuteAction. In friend view, actions owned by SELF go
	/// through ExecuteSocialAction and all others through ExecuteAction.
	/// </summary>
	public ExecuteActionBase GenSendAction (ActionListModel action, int multiAreaId)
	{
		ExecuteActionBase sendAction = null;
		var session = Session.current;

		if (session.isMulti && !session.isPseudo) {
			// multiAreaId is used only in this branch.
			sendAction = new ExecuteMultiAction(multiAreaId, action);
		
		} else if (session.isRivalCity) {
			if (session.isPseudo) {
				sendAction = new ExecuteAction(action);
			} else {
				sendAction = new ExecuteAttackerAction(action);
			}

		} else if (session.isFriendView) {
			if (action.ownerUserType == PresidentAction.OwnerUserType.SELF) {
				sendAction = new ExecuteSocialAction(action);
			} else {
				sendAction = new ExecuteAction(action);
			}

		} else if ((session.isOnlineSelf && MultiPlayManager.Instance.isReady) || action.hasFriendSocialAction) {
			// friendSocialAction are performed solely on ExecuteSocialAction
			sendAction = new ExecuteSocialAction(action);

		} else {
			sendAction = new ExecuteAction(action);
		}

		return sendAction;
	}

	/// <summary>
	/// Passes the raw callback, so errors reach the caller instead of Main, unlike AcceptPresent
	/// below.
	/// </summary>
	public YieldInstruction PresentList (
		int loadOffset, int loadLimit,
		Action<President.Error, List<PresentModel>> callback)
	{
		var presentList = new PresentList {
			offset = loadOffset,
			limit = loadLimit
		};

		return presentList.Request(callback);
	}

	public YieldInstruction AcceptPresent (int userPresentId, Action<AcceptModel> callback)
	{
		var accept = new AcceptPresent(userPresentId);
		// HandleError wraps the callback so it is invoked only on success; failures go to Main's
		// warning or error handler.
		return accept.Request(HandleError(callback));
	}

	public YieldInstruction AcceptAllPresent (Action<AcceptModel> callback)
	{
		var acceptAll = new AcceptAllPresent();
		return acceptAll.Request(HandleError(callback));
	}

	public YieldInstruction FriendUserList (Action<FriendUserModel> callback)
	{
		var friendUserList = new FriendUserList();
		return friendUserList.Request(HandleError(callback));
	}

	public YieldInstruction GetUserInfo (List<int> userIds, Action<UserMinListModel> callback)
	{
		var getUserInfo = new GetUserInfo(userIds);
		return getUserInfo.Request(HandleError(callback));
	}

	public YieldInstruction FollowUserList (
		int loadOffset, int loadLimit,
		Action<UserMinListModel> callback)
	{
		var followUserList = new FollowUserList {
			offset = loadOffset,
			limit = loadLimit
		};

		return followUserList.Request(HandleError(callback));
	}

	public YieldInstruction FollowerUserList (
		int loadOffset, int loadLimit,
		Action<UserMinListModel> callback)
	{
		var followerUserList = new FollowerUserList {
			offset = loadOffset,
			limit = loadLimit
		};
		
		return followerUserList.Request(HandleError(callback));
	}

	public YieldInstruction F4FUserList (
		int loadOffset, int loadLimit,
		Action<UserMinListModel> callback)
	{
		var f4fUserList = new F4FUserList {
			offset = loadOffset,
			limit = loadLimit
		};

		return f4fUserList.Request(HandleError(callback));
	}

	public YieldInstruction RecomendUserList (
		int whileTutorial,
		Action<UserMinListModel> callback)
	{
		// whileTutorial is an int flag copied as-is into isTutorial.
		var recommendUserList = new RecommendUserList {
			isTutorial = whileTutorial
		};
		return recommendUserList.Request(HandleError(callback));
	}

	public YieldInstruction AttackTargetUserList (
		int whileTutorial,
		Action<UserMinListModel> callback)
	{
		var attackTargetUserList = new AttackTargetUserList {
			isTutorial = whileTutorial
		};
		return attackTargetUserList.Request(HandleError(callback));
	}

	public YieldInstruction SearchUserListFromCode (
		string searchCode,
		Action<President.Error, UserMinListModel> callback)
	{
		var searchUserList = new SearchUserList {
			code = searchCode
		};

		// The error is handed to the caller, so a failed search is handled by the caller and not
		// by Main's generic handling.
		return searchUserList.Request(callback);
	}

	public YieldInstruction VisitorList (Action<UserVisitorMinListModel> callback)
	{
		var visitorList = new VisitorList();
		return visitorList.Request(HandleError(callback));
	}

	public YieldInstruction BuyShield (
		int id, int nowGold,
		Action<BuyShieldResponse> callback)
	{
		var buyShield = new BuyShield(id, nowGold);
		return buyShield.Request(HandleError(callback));
	}

	public YieldInstruction BuyCoin (int id,int nowGold, Action<None> callback)
	{
		// The cast gives both branches of the conditional a shared type, Api<None>. The multi
		// variant is chosen from the current session, not from an argument.
		var coin = Session.current.isMulti ? (Api<None>)new BuyCoinAtMulti(id, nowGold) : new BuyCoin(id, nowGold);
		return coin.Request(HandleError(callback));
	}

	public YieldInstruction Follow (int followUserId, Action<FriendUserModel> callback)
	{
		// The tracking call happens before the request is sent, so it is recorded even if the
		// follow request then fails.
		Native.TrackAdjustFollow ();
		var follow = new Follow {
			userId = followUserId
		};
		return follow.Request(HandleError(callback));
	}
	
	public YieldInstruction Unfollow (int unfollowUserId, Action<FriendUserModel> callback)
	{
		var release = new Release {
			userId = unfollowUserId
		};
		return release.Request(HandleError(callback));
	}

	public YieldInstruction PresentItem (
		int sendUserId, int sendItemId,
		Action<UserRelationshipModel> callback)
	{
		var sendItem = new PresentItem {
			targetUserId = sendUserId,
			itemId = sendItemId
		};
		return sendItem.Request(HandleError(callback));
	}

	public YieldInstruction Good (
		int targetUserId,
		Action<UpdateModel> callback)
	{
		var good = new Good {
			userId = targetUserId
		};
		return good.Request(HandleError(callback));
	}

	public YieldInstruction MissionList (Action<President.Error, List<MissionModel>> callback)
	{
		// First waits for the session executor's pending actions to finish, then sends the mission
		// request. This way the mission list reflects actions already queued. The returned
		// instruction tracks InvokeAfterCoroutine, and the mission request starts inside its
		// continuation.
		return UnityUtils.InvokeAfterCoroutine(this, StartCoroutine(Session.current.executor.WaitForActionsComplete()), () => {
			new MissionList().RequestWithRetry<List<MissionModel>>(callback);
		});
	}

	public YieldInstruction PurchaseList (Action<President.Error, PurchaseListResult> callback)
	{
		var purchaseList = new PurchaseItemList();
		// The purchase type comes from the native market type rather than from the caller.
		purchaseList.purchaseType = Native.GetMarketType ();
		return purchaseList.RequestWithRetry<PurchaseListResult>(callback);
	}

	public YieldInstruction CanPurchase (string productId, int purchaseType, Action<President.Error, CanPurchaseResult> callback)
	{
		var canPurchase = new CanPurchase();
		canPurchase.productId = productId;
		canPurchase.purchaseType = purchaseType;
		return canPurchase.RequestWithRetry<CanPurchaseResult>(callback);
	}

	public YieldInstruction GetEventModel (int eventId, string eventType, Action<EventModel> callback)
	{
		var api = new GetEventModel();
		api.m_eventId = eventId;
		api.m_eventType = eventType;
		// Combines RequestWithRetry with HandleError, so the callback sees only a successful
		// EventModel.
		return api.RequestWithRetry<EventModel>(HandleError(callback));
	}

	public YieldInstruction GetEventStoreItems (int categoryId, Action<List<EventStoreModel>> callback)
	{
		var api = new GetEventStoreItems();
		api.m_categoryGroupId = categoryId;
		return api.RequestWithRetry<List<EventStoreModel>>(HandleError(callback));
	}

	public YieldInstruction GachaList (Action<President.Error, GachaListModel> callback)
	{
		return new GachaList().RequestWithRetry<GachaListModel>(callback);
	}

	public YieldInstruction GachaReset (int gid, Action<President.Error, None> callback)
	{
		var gacha = new GachaReset();
		gacha.gachaId = gid;

		return gacha.RequestWithRetry<None>(callback);
	}

	public YieldInstruction GachaDraw (int gid, List<int> sid, int gold, int needGold, Action<President.Error, GachaDrawModel> callback)
	{
		var gacha = new GachaDraw();
		gacha.gachaId = gid;
		// The draw sends both the player's current gold and the gold the draw needs.
		gacha.setIds = sid;
		gacha.nowGold = gold;
		gacha.needGold = needGold;

		return gacha.RequestWithRetry<GachaDrawModel>(callback);
	}

	public YieldInstruction GetActionLog (int start, int end, string dbName, bool isAll, Action<President.Error, List<PresidentAction>> callback)
	{
		// start, end, dbName and isAll are passed straight to the request, and errors go to the
		// caller.
		var getActionLog = new MultiPlay.GetActionLog(start, end, dbName, isAll);
		return getActionLog.Request(callback);
	}

	public YieldInstruction GetSingleCoin (Action<SingleCoinRequestModel> callback)
	{
		var getSingleCoin = new MultiPlay.GetSingleCoin();
		return getSingleCoin.Request(HandleError(callback));
	}

	public YieldInstruction CreateEventPanel (Action<EventPanel> callback)
	{
		var eventPanel = new MultiPlay.CreateEventPanel();
		return eventPanel.Request(HandleError(callback));
	}

	public YieldInstruction GetShippingList (BuildingModel building, Action<List<ShippingModel>> callback)
	{
		// The shipping methods take the building and shipment models directly. The gold and ticket
		// variants add the payment as an extra argument.
		var shippingList = new Shipping.ShippingList(building);
		return shippingList.Request(HandleError(callback));
	}

	public YieldInstruction Ship (
		BuildingModel building, ShippingModel ship,
		Action<ShippingModel> callback)
	{
		var shipping = new Shipping.Ship(building, ship);
		return shipping.Request(HandleError(callback));
	}

	public YieldInstruction ShipWithGold (
		BuildingModel building, ShippingModel ship, int gold,
		Action<ShippingModel> callback)
	{
		var shipping = new Shipping.ShipWithGold(building, ship, gold);
		return shipping.Request(HandleError(callback));
	}

	public YieldInstruction ShipCancel (
		BuildingModel building, ShippingModel ship,
		Action<ShippingModel> callback)
	{
		var shippingCancel = new Shipping.Cancel(building, ship);
		return shippingCancel.Request(HandleError(callback));
	}

	public YieldInstruction BoostShipWaitTime (
		BuildingModel building, ShippingModel ship, int gold,
		Action<ShippingModel> callback)
	{
		var boostShip = new Shipping.BoostWaitTime(building, ship, gold);
		return boostShip.Request(HandleError(callback));
	}

	public YieldInstruction BoostShipWaitTimeWithTicket (
		BuildingModel building, ShippingModel ship, List<ItemModel> items,
		Action<ShippingModel> callback)
	{
		var boostShip = new Shipping.BoostWaitTimeWithTickets(building, ship, items);
		return boostShip.Request(HandleError(callback));
	}

	public YieldInstruction AddBuildingStorageCapacity (int payGold, Action<StorageCapacityResponseModel> callback)
	{
		// The three storage capacity requests differ only in request type; each sends the gold to
		// pay and shares the same response model.
		var request = new StorageCapacity.AddBuildingStorageCapacity();
		request.gold = payGold;
		return request.Request (HandleError (callback));
	}

	public YieldInstruction AddItemStorageCapacity (int payGold, Action<StorageCapacityResponseModel> callback)
	{
		var request = new StorageCapacity.AddItemStorageCapacity();
		request.gold = payGold;
		return request.Request (HandleError (callback));
	}

	public YieldInstruction AddAttackerStorageCapacity (int payGold, Action<StorageCapacityResponseModel> callback)
	{
		var request = new StorageCapacity.AddAttackerStorageCapacity();
		request.gold = payGold;
		return request.Request (HandleError (callback));
	}

	public YieldInstruction MessageReward (
		int mobMessageId, bool isMulti,
		Action<RewardWithEventModel> callback)
	{
		// The multi and single variants use separate request types but share the response type, so
		// the callback works for either.
		if (isMulti) {
			var message = new MessageRewardMulti();
			message.mobMessageId = mobMessageId;
			return message.Request (HandleError (callback));
		} else {
			var message = new MessageReward();
			message.mobMessageId = mobMessageId;
			return message.Request(HandleError(callback));
		}
	}

	public YieldInstruction GetReward (int targetId, Action<PictureBookItemListModel> callback)
	{
		var getReward = new GetReward (targetId);;
		return getReward.Request(HandleError(callback));
	}

	public YieldInstruction GetRandomItem (
		BuildingParameterDef param,
		Action<GetRandomRewardResponse> callback,
		bool isMulti)
	{
		// isMulti comes last here, after the callback, unlike MessageReward, where it precedes the
		// callback.
		if (isMulti) {
			var req = new GetRandomItemMulti (param);
			return req.Request(HandleError(callback));
		} else {
			var req = new GetRandomItem (param);
			return req.Request(HandleError(callback));
		}
	}

	public YieldInstruction GetMultiStatus (Action<MultiPlayStatusModel> callback)
	{
		var getMultiStatus = new GetMultiPlayStatus ();
		return getMultiStatus.Request(HandleError(callback));
	}

	public YieldInstruction GetFollowStatus (
		int userId,
		Action<CheckFollowModel> callback
		)
	{
		var getFollowStatus = new GetFollowStatus();
		getFollowStatus.visitorId = userId;
		return getFollowStatus.Request(HandleError(callback));
	}

	public YieldInstruction LayoutStart (
		int count, Action<LayoutStartModel> callback)
	{
		// The area is not a parameter; it is read from the current login area model's definition.
		var area = Main.Instance.loginAreaModel.def.Reference;
		var api = new LayoutStart();
		api.totalCount = count;
		api.area = area;
		return api.Request(HandleError(callback));
	}

	public YieldInstruction LayoutUpdate (
		List<LayoutBuildingModel> buildings, int population,
		Action<LayoutUpdateModel> callback)
	{
		var api = new LayoutUpdate();
		api.buildingList = buildings;
		api.people = population;
			
		return api.Request(HandleError(callback));
	}

	public YieldInstruction ShareScreenShot (string date,
	                                         Action<ShareRewardResponse> callback)
	{
		var api = new ShareScreenShot(date);
		return api.Request(HandleError(callback));
	}

	public YieldInstruction ShareLevelUp (
		int levelId,
		Action<None> callback)
	{
		var api = new ShareLevelUp(levelId);
		return api.Request(HandleError(callback));
	}

	public YieldInstruction Mining (
		int itemId,
		int ownerId,
		string buildingHash,
		bool useGold,
		Action<MiningResponseModel> callback)
	{
		// useGold picks MiningWithGold over Mining; both take the same item, owner and building
		// hash.
		if (useGold) {
			var api = new MiningWithGold(itemId, ownerId, buildingHash);
			return api.Request(HandleError(callback));
		} else {
			var api = new Mining(itemId, ownerId, buildingHash);
			return api.Request(HandleError(callback));
		}
	}

	public YieldInstruction FishingStart (
		FishingModel fish,
		Action<FishingResponseModel> callback)
	{
		var api = new FishingStart(fish);
		return api.Request(HandleError(callback));
	}

	public YieldInstruction FishingCollect (
		FishingModel fish,
		Action<FishingRewardResponseModel> callback)
	{
		var api = new FishingCollect(fish);
		return api.Request(HandleError(callback));
	}

	/// <summary>
	/// FishingBoost pays with gold and returns no payload, while FishingFaster spends ticket items
	/// and returns the updated fishing state.
	/// </summary>
	public YieldInstruction FishingBoost (
		FishingModel	fish,
		int				needGold,
		Action<None>	callback)
	{
		var api = new FishingBoost(fish, needGold);
		return api.Request(HandleError(callback));
	}

	public YieldInstruction FishingFaster (
		FishingModel			  fish,
		List<ItemModel>	tickets,
		Action<FishingResponseModel> callback)
	{
		var api = new FishingFaster(fish, tickets);
		return api.Request(HandleError(callback));
	}

	public YieldInstruction GetUserEventItems (
		Action<EventItemResponseModel> callback)
	{
		var api = new GetUserEventItems();
		return api.Request(HandleError(callback));
	}

	
	/// <summary>
	/// Adapts a success-only callback into the error-plus-result form that the request methods
	/// expect. Warnings go to HandleApiWarning and any other error to HandleApiError. The wrapped
	/// callback runs only when there is no error, so a caller waiting on it never hears about a
	/// failure.
	/// </summary>
	Action<President.Error, T> HandleError<T> (Action<T> callback)
	{
		return (e, x) => {
			if (e.hasError) {
				if (e.type == President.ErrorType.WARNING) {
					Main.Instance.HandleApiWarning (e);
				} else {
					Main.Instance.HandleApiError (e);
				}
			} else {
				callback(x);
			}
		};
	}
}
