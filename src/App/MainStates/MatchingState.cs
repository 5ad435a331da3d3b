/*
 * Runs the battle-matching screen: a parent state owns the battle panel, view model, event balloon
 * and matchmaking data, and drives a sub-state machine that starts at InitialState. InitialState
 * asks the server for the multiplay status and routes to resuming a match, rejoining a waiting
 * room, or tournament selection. Create, Entry and Join each send the deck setup, take back a meta
 * string, open the MATCHMAKE connection, call their matchmaking API, store the result in match and
 * enter WaitingState. Messages from MultiPlayManager are queued and drained each frame only while
 * the current sub-state allows it. A matching-complete message leads to StartingMultiPlayState,
 * which swaps the connection to MULTI usage and starts play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Binders;
using President.Models;
using President.Models.Apis;
using President.ViewModels;
using President.Networking;
using President.App.MainStates.MatchingStates;
using Apis = President.Models.Apis;

namespace President.App.MainStates
{
	public class MatchingState : PlayingState
	{
		private const float Timeout = 30f;

		// Internal use
		private PanelBattle m_panel;
		private BattleViewModel m_viewModel;
		/// <summary>
		/// Created on the first ShowEventBalloon and then reused; it stays null until that call.
		/// </summary>
		private PrefabHolder<GameObject> eventBalloon;
		/// <summary>
		/// Set by UseMultiPlay so LeaveImpl knows a message handler was registered and a connection
		/// may need releasing.
		/// </summary>
		private bool m_multiPlayUsed;
		/// <summary>
		/// Set by StartMultiPlay; when true, LeaveImpl keeps the connection open so the started
		/// game can keep using it.
		/// </summary>
		private bool m_started;
		/// <summary>
		/// Filled by OnReceiveMsg and drained in Update, so messages that arrive while the
		/// sub-state refuses them wait here in arrival order.
		/// </summary>
		private Queue<Msg> m_msgs = new Queue<Msg>();
		/// <summary>
		/// Child panel currently shown; it starts as None, and ChangePanel hides this one before
		/// showing the next.
		/// </summary>
		private ChildPanel m_miniPanel;
		private EventBalloonViewModel m_balloonViewModel = new EventBalloonViewModel();

		// Event handlers
		public Command onRefreshRoom = () => {};

		// Event
		public event System.Action<Command> onMatchingComplete = (i) => { };

		// Properties
		public bool withFriends { get; private set; }
		public TournamentModel tournament { get; private set; }
		/// <summary>
		/// Nonzero makes InitialState close the screen when the server reports any status other
		/// than NONE.
		/// </summary>
		public int reservedTournamentId { get; set; }
		public int reservedChallengeId { get; set; }
		public MultiAreaModel room { get; private set; }
		public ChildPanel characterPanel { get; private set;}
		public ChildPanel lobbyPanel { get; private set; }
		public ChildPanel friendListPanel { get; private set; }
		public PanelBattle panel { get { return m_panel; } }
		public BattleViewModel viewModel { get { return m_viewModel; } }
		public string partyNumber {get; set;}
		/// <summary>
		/// Set by the Create, Entry, Join and Initial sub-states and by refreshes; ChangePanel
		/// reads it when showing a room.
		/// </summary>
		public MatchMakingModel match {get; set;}
		public EventBalloonViewModel balloonViewModel { get { return m_balloonViewModel; } }
		public ChildPanel currentChildPanel { get { return m_miniPanel; }}

		/// <summary>
		/// The sub-state machine is entered before the view model and panel exist, then the UI is
		/// locked and the BattlePanel is shown bound to a new view model.
		/// </summary>
		protected override void EnterImpl()
		{
			this.State<MatchingState>().Enter<InitialState>();

			// Lock
			gameUI.Lock();

			// Setup viewmodel
			var user = Session.current.user;
			m_viewModel = new BattleViewModel(user);
			// Back and Close both return to InGameState through the Main state.
			m_viewModel.OnRequestBack += Back;
			m_viewModel.OnRequestClose += Close;

			// Show selectPanel
			m_panel = panels.Show<PanelBattle>("BattlePanel", m_viewModel);
		}

		/// <summary>
		/// Leaving the sub-state hides the panels it opened before the UI is unlocked.
		/// </summary>
		protected override void LeaveImpl()
		{
			// Leave pre-state
			this.State<MatchingState>().Leave();

			// Unlock
			gameUI.Unlock();

			// Only when UseMultiPlay ran: the handler is always removed, but the connection is
			// released only if play never started.
			if (m_multiPlayUsed) {
				// Unregister handler
				multi.OnReceiveMsg -= OnReceiveMsg;

				// Release if needed
				if (!m_started) {
					multi.Release();
				}
			}
		}

		/// <summary>
		/// The current sub-state decides; Base.OnBack returns true, so by default Back leaves for
		/// InGameState.
		/// </summary>
		public override void OnBack() {
			// Back to home if child panel is not selected
			if((this.GetCurrentState<MatchingState>() as MatchingStates.Base).OnBack()) {
				Enter<InGameState>();
			}
		}

		public void SetMultiId(int multiId, int challengeId) {
			reservedTournamentId = multiId;
			reservedChallengeId = challengeId;
		}

		public void SetMsg(string msg) {
			m_balloonViewModel.msg = msg;
		}

		/// <summary>
		/// Ignored during the tutorial; the line is spoken by the CharacterBinder found under
		/// root/Chara of the balloon instance.
		/// </summary>
		public void Say(string key) {
			if (Tutorial.TutorialController.Instance.processing) {
				return;
			}
			var original = eventBalloon.FindChild("root/Chara");
			if (original != null) {
				var binder = original.GetComponent<CharacterBinder>();
				binder.Say(key);
			}
		}

		/// <summary>
		/// Also copies the model into the view model when it exists, so this can be called before
		/// or after EnterImpl.
		/// </summary>
		public void SetTournament(TournamentModel model) {
			tournament = model;
			if (viewModel != null) {
				viewModel.selectedTournament = model;
			}
		}

		/// <summary>
		/// Does nothing during the tutorial. The first call loads the prefab with a setup callback
		/// that parents it to the battle panel, resets its transform, binds m_balloonViewModel and
		/// fades it in; later calls only reactivate it.
		/// </summary>
		public void ShowEventBalloon() {
			if (Tutorial.TutorialController.Instance.processing) {
				return;
			}
			if (eventBalloon == null) {
				eventBalloon = new PrefabHolder<GameObject>(Resources.Load("Panels/EventBalloon"), (instance) => {
					instance.transform.parent = m_panel.transform;
					instance.transform.localPosition = Vector3.zero;
					instance.transform.localRotation = Quaternion.identity;
					instance.transform.localScale = Vector3.one;
					instance.GetComponent<BindingContext>().SetViewModel((ViewModel)m_balloonViewModel);
					instance.GetComponent<EventBalloon>().FadeInBottom(true);
				});
				eventBalloon.SetActive(true);
			} else {
				eventBalloon.SetActive(true);
			}
		}

		public void CloseEventBalloon() {
			if (eventBalloon != null) {
				eventBalloon.SetActive(false);
			}
		}

		// Register a caller to MultiPlayManager
		private void UseMultiPlay(MultiPlayManager.Usage usage, Action<Error> callback) {
			// Removing before adding keeps a single subscription when several sub-states acquire a
			// connection in turn; removing an unsubscribed handler from a C# event does nothing.
			multi.OnReceiveMsg -= OnReceiveMsg;
			multi.OnReceiveMsg += OnReceiveMsg;
			m_multiPlayUsed = true;
			// Both branches pass the error through, so the caller must check hasError itself.
			multi.Use(usage, (error) => {
				if (error.hasError) {
					// Error flow must be hadnled by callback
					callback.Invoke(error);
				} else {
					callback.Invoke(error);
				}
			});
		}

		/// <summary>
		/// The callback runs only with no error and while this state is still active; errors go to
		/// ProcessError.
		/// </summary>
		public void AcquireWebSocketConnection(MultiPlayManager.Usage usage, Action callback) {
			UseMultiPlay(usage, (error) => {
				// Drops a late result if the player has already left the matching screen.
				if (!isActiveState) { return; }
				
				// NOTE: WebSocket and API has same error flow
				if (!error.hasError) {
					callback.Invoke();
				} else {
					ProcessError(error);
				}
			});
		}

		public void UnregisterMsgHandler() {
			multi.OnReceiveMsg -= OnReceiveMsg;
		}

		void Update() {
			ProcessMsgs();
		}

		private void ProcessMsgs() {
			// Base.CanProcessMsg returns false, so messages stay queued until a sub-state that
			// overrides it becomes current.
			if (!(this.GetCurrentState<MatchingState>() as MatchingStates.Base).CanProcessMsg()) {
				return;
			}
			
			// Empties the whole queue in one frame, oldest first.
			while(m_msgs.Count > 0) {
				var msg = m_msgs.Dequeue();
				ProcessMsg(msg);
			}
		}

		private void OnReceiveMsg(Msg model) {
			m_msgs.Enqueue(model);
		}

		void ProcessMsg(Msg model) {
			// Handle message
			model.Dispatch<MatchingCompleteMsg> (m => {
				// The room is stored and StartingMultiPlayState entered only when a subscriber
				// invokes the passed command; the default handler ignores it, so with no
				// subscriber nothing advances.
				onMatchingComplete(() => {
					room = m.room;
					this.GetCurrentState<MatchingState>().Enter<StartingMultiPlayState>((s) => {
						s.Setup(room);
					});
				});
			});
			model.Dispatch<MatchingRefreshMsg> (m =>{
				OnReciveRefresh();
			});
		}

		/// <summary>
		/// Fetches the current matchmaking state, stores it in match and tells listeners through
		/// onRefreshRoom.
		/// </summary>
		private void OnReciveRefresh() {
			ProcessApi<MatchMakingModel>(new Apis.MatchMaking.Refresh(), (model) => {
				match = model;
				onRefreshRoom();
			});
		}

		/// <summary>
		/// Unity editor context-menu action: copies users[0] into the slot whose index is the
		/// NotNull count, then refreshes the room view.
		/// </summary>
		[ContextMenu("AddUser")]
		private void AddUser() {
			int cnt = match.users.NotNull().Count();
			 match.users[cnt] = match.users[0];
			onRefreshRoom();
		}

		public Panel ShowFriendList() {
			return null;
		}

		/// <summary>
		/// Marks play as started before the handoff so LeaveImpl does not release the connection.
		/// </summary>
		public void StartMultiPlay(MultiAreaModel area) {
			m_started = true;
			panel.Hide();
			manager.MultiPlayStart(area.multiAreaId, null);
		}

		public void Abort() {
			// Back to ingame
			StateExtensions.State<Main>(manager).Enter<InGameState>();
		}

		public void Back() {
			StateExtensions.State<Main>(manager).Enter<InGameState>();
		}

		public void Close() {
			StateExtensions.State<Main>(manager).Enter<InGameState>();
		}

		/// <summary>
		/// Any error handled by this state sends the player back to InGameState.
		/// </summary>
		protected override void HandleError(Error error) {
			Abort();
		}

		/// <summary>
		/// None is the default, so the first ChangePanel has nothing to hide.
		/// </summary>
		public enum ChildPanel
		{
			None = 0,
			List,
			Select,
			Preview,
			Input,
			Room
		}

		/// <summary>
		/// Hides the previous child panel, then shows p. The hide step resets the state to List,
		/// and the show step overwrites it. For p == None, nothing is shown and the state stays
		/// List. Close is re-enabled on every call and disabled again only for Room.
		/// </summary>
		public void ChangePanel(ChildPanel p) {
			viewModel.isEnableClose = true;
			// hide previous page
			switch (m_miniPanel) {
			case ChildPanel.List:
				viewModel.state = BattleViewModel.BattleViewState.List;
				panel.listPanel.GetComponent<BattleMiniPanel>().Hide();
				break;
			case ChildPanel.Select:
				viewModel.state = BattleViewModel.BattleViewState.List;
				panel.selectPanel.GetComponent<BattleMiniPanel>().Hide();
				break;
			case ChildPanel.Input:
				viewModel.state = BattleViewModel.BattleViewState.List;
				panel.inputPanel.GetComponent<BattleMiniPanel>().Hide();
				break;
			case ChildPanel.Preview:
				viewModel.state = BattleViewModel.BattleViewState.List;
				panel.previewPanel.GetComponent<BattleMiniPanel>().Hide();
				break;
				
			case ChildPanel.Room:
				viewModel.state = BattleViewModel.BattleViewState.List;
				// The same team-size checks pick the room variant on hide and show, so tournament
				// must not change while a room is showing.
				if (tournament.Is3on3()) {
					panel.roomPanelFor3on3.GetComponent<BattleMiniPanel>().Hide();
				} else if (tournament.Is2on2()) {
					panel.roomPanelFor2on2.GetComponent<BattleMiniPanel>().Hide();
				} else if (tournament.Is1on1()) {
					panel.roomPanelFor1on1.GetComponent<BattleMiniPanel>().Hide();
				} else {
					panel.roomPanel.GetComponent<BattleMiniPanel>().Hide();
				}
				
				
				break;
			default:
				break;
			}

			// show current page
			switch (p) {
			case ChildPanel.List:
				viewModel.state = BattleViewModel.BattleViewState.List;				
				panel.listPanel.GetComponent<BattleMiniPanel>().Show();
				break;
			case ChildPanel.Select:				
				viewModel.state = BattleViewModel.BattleViewState.Select;
				panel.selectPanel.GetComponent<BattleMiniPanel>().Show();
				break;
			case ChildPanel.Input:				
				viewModel.state = BattleViewModel.BattleViewState.Input;
				panel.inputPanel.GetComponent<BattleMiniPanel>().Show();
				break;
			case ChildPanel.Preview:				
				viewModel.state = BattleViewModel.BattleViewState.Preview;
				panel.previewPanel.GetComponent<BattleMiniPanel>().Show();
				// The preview fills its reward list from the selected tournament and the current
				// user.
				panel.previewPanel.GetComponent<BattlePreview>().SetRewardItems(tournament, Session.current.user);
				break;
			case ChildPanel.Room:
				viewModel.state = BattleViewModel.BattleViewState.Room;
				// Close is disabled while the player sits in a room.
				viewModel.isEnableClose = false;
				if (tournament.Is3on3()) {
					BattleRoomFor3on3 battleRoom = panel.roomPanelFor3on3.GetComponent<BattleRoomFor3on3>();
					battleRoom.SetFriendMatch(match.IsFriendMatch());
					battleRoom.Show();
				} else if (tournament.Is2on2()) {
					BattleRoomFor2on2 battleRoom = panel.roomPanelFor2on2.GetComponent<BattleRoomFor2on2>();
					battleRoom.SetFriendMatch(match.IsFriendMatch());
					battleRoom.Show();
				} else if (tournament.Is1on1()) {
					BattleRoomFor1on1 battleRoom = panel.roomPanelFor1on1.GetComponent<BattleRoomFor1on1>();
					battleRoom.SetFriendMatch(match.IsFriendMatch());
					battleRoom.Show();
				} else {
					panel.roomPanel.GetComponent<BattleMiniPanel>().Show();
				}
				break;			
			}
			// Recorded after both switches so the next call hides this panel.
			m_miniPanel = p;
			m_viewModel.SetDirty();
		}

		public void BlockerSetActive(bool active) {
			m_viewModel.isBlockerActive = active;
			m_viewModel.SetDirty();
		}
	}
}

namespace President.App.MainStates.MatchingStates
{
	/// <summary>
	/// Shared base for matching sub-states: it reaches the parent through manager, hides its own
	/// panels on Leave, and by default allows Back and refuses queued messages.
	/// </summary>
	[DestroyableState]
	public class Base : State<MatchingState>
	{
		// Helper
		protected Panels panels = new Panels();

		protected MultiPlayManager multi {
			get { return SingletonBehaviour<MultiPlayManager>.Instance; }
		}

		// Networking
		protected void ProcessApi<T>(Api<T> api, Action<T> callback) {
			// API calls go through the parent state, so its error handling applies.
			manager.ProcessApi(api, callback);
		}

		// State functions
		public override void Leave() {
			// Panels are hidden before the base Leave runs.
			panels.Hide();
			base.Leave();
		}

		public virtual bool OnBack() {
			return true;
		}

		/// <summary>
		/// Opens the connection for MATCHMAKE usage; the callback runs only if that succeeds and
		/// the parent is still active.
		/// </summary>
		protected void AcquireMatchingConnection(Action callback) {
			manager.AcquireWebSocketConnection(MultiPlayManager.Usage.MATCHMAKE, callback);
		}

		public virtual bool CanProcessMsg() {
			return false;
		}
	}
}

namespace President.App.MainStates.MatchingStates
{
	/// <summary>
	/// Hosts a new match: the blocker stays on from the setup request until the create call
	/// returns.
	/// </summary>
	public class CreateState : Base
	{
		protected override void EnterImpl() {
			// Blocker
			manager.BlockerSetActive(true);

			// Send meta
			var deck = Session.current.user.deck;
			ProcessApi<string>(new Apis.MatchMaking.Setup(manager.tournament, deck), OnReceiveMeta);
		}

		void OnReceiveMeta(string meta) {
			AcquireMatchingConnection(() => {
				// Team tournaments use CreateTeam, others Create; both pass the meta string from
				// Setup.
				if (manager.tournament.isTeam) {
					ProcessApi<MatchMakingModel>(new Apis.MatchMaking.CreateTeam(manager.tournament, meta), OnReady);
				} else {
					ProcessApi<MatchMakingModel>(new Apis.MatchMaking.Create(manager.tournament, meta), OnReady);
				}
			});
		}

		void OnReady(MatchMakingModel model) {
			// Unblocker
			manager.BlockerSetActive(false);

			// Save
			manager.match = model;

			// To waiting state
			manager.State<MatchingState>().Enter<WaitingState>();
		}
	}
	
	/// <summary>
	/// Enters a match through the Start API with a user challenge id, and closes the event balloon
	/// once ready.
	/// </summary>
	public class EntryState : Base
	{
		/// <summary>
		/// Read only when the Start request is built inside the connection callback; it stays 0 if
		/// never set.
		/// </summary>
		private int m_userChallengeId = 0;

		protected override void EnterImpl() {
			// Blocker
			manager.BlockerSetActive(true);

			// Send meta
			var deck = Session.current.user.deck;
			ProcessApi<string>(new Apis.MatchMaking.Setup(manager.tournament, deck), OnReceiveMeta);
		}

		public void SetUserChallengeId(int userChallengeId) {
			m_userChallengeId = userChallengeId;
		}

		void OnReceiveMeta(string meta) {
			AcquireMatchingConnection(() => {
				ProcessApi<MatchMakingModel>(new Apis.MatchMaking.Start(manager.tournament, meta, m_userChallengeId), OnReady);
			});
		}

		void OnReady(MatchMakingModel model) {
			// Close EventBalloon
			manager.CloseEventBalloon();

			// Unblocker
			manager.BlockerSetActive(false);

			// Save
			manager.match = model;

			// To waiting state
			manager.State<MatchingState>().Enter<WaitingState>();
		}
	}
}

namespace President.App.MainStates.MatchingStates
{
	public class InitialState : Base
	{
		// Internal use
		TournamentStatusType m_setting;

		protected override void EnterImpl() {
			// Get status
			GetStatus();
		}

		void GetStatus() {
			ProcessApi<MultiPlayStatusModel>(new GetMultiPlayStatus(), (model) => {
				// The status is kept for Forward and also stored on the session.
				m_setting = model.type;
				Session.current.multi = model;
				Forward();
			});
		}

		void Forward() {
			// A reserved tournament cannot be entered while another multiplay has a status, so the
			// screen closes instead.
			if (manager.reservedTournamentId != 0 && m_setting != TournamentStatusType.NONE) {
				// Exit battle selection window first.
				manager.Close();
				return;
			}
			
			switch (m_setting) {
			// Still matching: reconnect, refresh, then adopt the server's match and tournament
			// before waiting.
			case TournamentStatusType.MATCHING:
			case TournamentStatusType.NUMBER_MATCHING:
				AcquireMatchingConnection(() => {
					// Send refresh to fetch current state
					ProcessApi<MatchMakingModel>(new President.Models.Apis.MatchMaking.Refresh(), (model) => {
						manager.match = model;
						manager.SetTournament(model.tournament);
						manager.State<MatchingState>().Enter<WaitingState>();
					});
				});
				break;
			// A match already in progress or finished is resumed through its multi-area.
			case TournamentStatusType.PLAYING:
			case TournamentStatusType.END:
			case TournamentStatusType.REWARD:
				RestartMulti();
				break;
			// No active status leads to tournament selection; any other value makes no transition.
			case TournamentStatusType.NONE:
				manager.State<MatchingState>().Enter<TournamentSelectState>();
				break;
			}
		}

		void RestartMulti() {
			// Fetch multi-area
			ProcessApi<MultiAreaModel>(new GetMultiArea(), (model) => {
				// To wait state
				Enter<StartingMultiPlayState>((s) => {
					s.Setup(model);
				});
			});
		}
	}
}

namespace President.App.MainStates.MatchingStates
{
	/// <summary>
	/// Joins an existing party, using the party number stored on the parent.
	/// </summary>
	public class JoinState : Base
	{
		// State management
		protected override void EnterImpl() {
			// Blocker
			manager.BlockerSetActive(true);

			// Send meta
			var deck = Session.current.user.deck;
			ProcessApi<string>(new Apis.MatchMaking.Setup(manager.tournament, deck), OnReceiveMeta);
		}

		protected override void LeaveImpl() {
		}

		// Join
		void OnReceiveMeta(string meta) {
			AcquireMatchingConnection(() => {
				if (manager.tournament.isTeam) {
					// Team tournaments use JoinTeam, others Join; both pass partyNumber and the
					// setup meta.
					ProcessApi<MatchMakingModel>(new Apis.MatchMaking.JoinTeam(manager.tournament, manager.partyNumber, meta), OnReady);
				} else {
					ProcessApi<MatchMakingModel>(new Apis.MatchMaking.Join(manager.tournament, manager.partyNumber, meta), OnReady);
				}
			});
		}

		void OnReady(MatchMakingModel model) {
			// Unblocker
			manager.BlockerSetActive(false);

			// Save
			manager.match = model;

			// To waiting state
			manager.State<MatchingState>().Enter<WaitingState>();
		}
	}
}

namespace President.App.MainStates.MatchingStates
{
	public class StartingMultiPlayState : Base
	{
		// Internal use
		MultiAreaModel m_area;

		/// <summary>
		/// Both callers pass this through Enter's callback; EnterImpl reads m_area, so it must be
		/// set first.
		/// </summary>
		public void Setup(MultiAreaModel area) {
			m_area = area;
		}

		protected override void EnterImpl() {
			// Release the connection
			multi.Release();

			SingletonBehaviour<MultiPlayManager>.Instance.multiAreaId = m_area.multiAreaId;

			// Connect to multiplay
			manager.AcquireWebSocketConnection(MultiPlayManager.Usage.MULTI, Forward);
		}

		void Forward() {
			// Skips the start if this sub-state is no longer current when the connection arrives.
			if (!isActiveState) { return; }
			
			manager.StartMultiPlay(m_area);
		}
	}

}
