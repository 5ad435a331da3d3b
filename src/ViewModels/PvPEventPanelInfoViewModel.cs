/*
 * Drives the three spinning reels of the PvP event panel: user names, building names and event
 * descriptions. The full constructor subscribes to the effect controller, starts every reel
 * spinning and shows the panel; controller events then stop the reels one by one and finally hide
 * it. Each reel list is a lazy sequence, and reading it sets nameIndex, buildingIndex or
 * eventIndex, so an index is valid only after its list has been enumerated. With the parameterless
 * constructor there is no session, every list is empty and isOwner and isViewer are both false.
 */
using Message;
using President.Models;
using Event = President.Models.Buildings.Event;
using EventType = President.Models.Buildings.EventType;
using President.Grid;
using System.Collections.Generic;
using System.Linq;

namespace President.ViewModels
{
		public class PvPEventPanelInfoViewModel : ViewModel
		{
				private Session m_session;
				private EventPanelEffectController m_effectController;
				/// <summary>
				/// Optional; when present it names the user, building and event panel that were
				/// hit, and each reel places or locates that entry.
				/// </summary>
				private EventPanelEventParam m_param;

				public PvPEventPanelInfoViewModel()
				{}

				public PvPEventPanelInfoViewModel(Session session, EventPanelEffectController controller, EventPanelEventParam param = null)
				{
						m_session = session;
						m_effectController = controller;
						// Removed again in Dispose, which does nothing when no session was given.
						m_effectController.OnEvent += OnEffectEvent;
						m_param = param;
						shouldShow = true;
						spinNames = true;
						spinBuildings = true;
						spinEvent = true;
				}

				public event Command OnPressStop;

				private UserModel spinnedUser
				{
						get { return m_effectController == null ? null : m_effectController.spinnedUser; }
				}

				public override void Dispose()
				{
						if (m_session == null) {
								return;
						}
						m_effectController.OnEvent -= OnEffectEvent;
						m_effectController = null;
				}

				private void OnEffectEvent(EventPanelEffectController.EventType eventType)
				{
						// Each event stops one reel or, for POST_EMIT_EFFECT, hides the panel; any
						// other event type still marks dirty.
						switch (eventType) {
								case EventPanelEffectController.EventType.PRE_FOCUS_USER:
								spinNames = false;
								break;
								case EventPanelEffectController.EventType.PRE_FOCUS_BUILDING:
								spinBuildings = false;
								break;
								case EventPanelEffectController.EventType.PRE_EMIT_EFFECT:
								spinEvent = false;
								break;
								case EventPanelEffectController.EventType.POST_EMIT_EFFECT:
								shouldShow = false;
								break;
						}
						SetDirty();
				}

				private void OnBuildingsEvent(Event e)
				{
						if (e.type == EventType.EVENT_PANEL) {
								shouldShow = true;
						spinNames = true;
								SetDirty();
						}
				}

				public bool shouldShow
				{
						get;
						private set;
				}

				public bool isOwner
				{
						// While a session exists, isOwner and isViewer are opposites.
						get { return m_session != null && spinnedUser == m_session.user; }
				}

				public bool shouldShowTimeRemaining
				{
						get {
								// Shown once less than five seconds remain.
								return m_effectController != null && m_effectController.timeRemaining < 5f;
						}
				}

				public int timeRemaining
				{
						// Rounded up so the countdown shows 1 until time runs out, e.g. 3.2
						// seconds shows 4.
						get { return m_effectController == null ? 0 : (int)UnityEngine.Mathf.Ceil(m_effectController.timeRemaining); }
				}


				public bool isViewer
				{ get { return m_session != null && spinnedUser != m_session.user; } }

				public string ownerName
				{
						get {
								return spinnedUser == null ? string.Empty : spinnedUser.name;
						}
				}

				public UnityEngine.Color nameColor
				{
						get {
								return spinnedUser == null ? UnityEngine.Color.white : spinnedUser.nameColor.color;
						}
				}

				public bool spinNames
				{
						get;
						private set;
				}

				public IEnumerable<ViewModel> userNames
				{
						get {
								if (m_session == null) { yield break; }
								var i = 0;
								foreach (UserModel user in m_session.allUsers) {
										// If several entries match the hit user the last match
										// wins; with no match nameIndex keeps its previous value.
										if (m_param != null && user.IsSameUser(m_param.user)) {
												// start from m_param's index
												nameIndex = i;
										}
										yield return new PvPEventPanelInfoStringViewModel(user.name);
										i++;
								}
								if (i == 1) {
										// only one user, so just duplicate the user
										yield return new PvPEventPanelInfoStringViewModel(m_session.user.name);
								}
						}
				}

				public int nameIndex
				{
						get;
						private set;
				}

				public bool spinBuildings
				{
						get;
						private set;
				}

				public IEnumerable<ViewModel> buildingNames
				{
						get {
								if (m_session == null) { yield break; }
								// When m_param is set the hit entry is yielded first, so its index
								// is 0.
								buildingIndex = 0;
								if (m_param != null) {
										// A coin target shows the localized coin label instead of
										// a building name.
										if (m_param.eventPanel.targetObject == EventPanel.TargetObjectType.Coin) {
												yield return new PvPEventPanelInfoStringViewModel(GameString.GetString(Common_msg.COIN));
										} else {
												yield return new PvPEventPanelInfoStringViewModel(m_param.building.name);
										}
								}
								// copy, filter, and shuffle list of buildings
								var buildings = m_session.buildings.Where(x =>
										!x.isRoad &&
										!x.isBridge &&
										!x.isWaterway &&
										!x.IsHead() &&
										(m_param == null || x != m_param.building))
										.ToList();
								// The filter drops roads, bridges, waterways, head buildings and
								// the hit building, so the hit appears only at index 0.
								buildings.Shuffle();
								// show the top few buildings
								foreach (var building in buildings.Take(9)) {
										yield return new PvPEventPanelInfoStringViewModel(building.name);
								}
								// Without m_param the reel gets up to nine buildings plus two coin
								// entries; with m_param but no other buildings it gets the hit
								// entry plus one coin.
								if (buildings.Count == 0 || m_param == null) {
										// only one building, so add Coin as dummy
										yield return new PvPEventPanelInfoStringViewModel(GameString.GetString(Common_msg.COIN));
										// just show coin, always
										if (m_param == null) {
												yield return new PvPEventPanelInfoStringViewModel(GameString.GetString(Common_msg.COIN));
										}
								}
						}
				}

				public int buildingIndex
				{
						get;
						private set;
				}

				public bool spinEvent
				{
						get;
						private set;
				}

				public IEnumerable<ViewModel> eventNames
				{
						get {
								if (m_session == null) { yield break; }
								if (m_param != null) {
										int dummyCount = 0;
										if (m_param.eventPanel.HasManyStrings()) {
												// The hit position is taken among the hit panel's
												// own dummy strings, which are yielded first, so the
												// index points into that leading group.
												eventIndex = m_param.eventPanel.GetHitPosition(m_param);
												foreach (var s in m_param.eventPanel.GetDummyReelStrings(m_param)) {
														yield return new PvPEventPanelInfoStringViewModel(s);
														dummyCount++;
												}
										} else {
												yield return new PvPEventPanelInfoStringViewModel(m_param.eventPanel.GetDescription(m_param));
												// A single description is yielded first, so the hit
												// index is 0.
												eventIndex = 0;
										}
										foreach (var eventPanel in m_session.GetTypeUniqueEventPanels()) {
												// While the building reel still spins, fillers come
												// from every type-unique panel; after it stops, only
												// from panels with the hit panel's target object.
												if (spinBuildings || eventPanel.targetObject == m_param.eventPanel.targetObject) {
														foreach (var s in eventPanel.GetDummyReelStrings(m_param)) {
																yield return new PvPEventPanelInfoStringViewModel(s);
																dummyCount++;
														}
												}
										}
										// dummyCount also includes the hit panel's own strings, so
										// this fallback runs only when nothing but the single
										// description was yielded.
										if (dummyCount == 0) {
												// only one EventPanel, so just add one
												yield return new PvPEventPanelInfoStringViewModel(m_param.eventPanel.GetDescription(m_param));
										}
								} else {
										// Without m_param eventIndex is not set here and keeps its
										// previous value.
										int dummyCount = 0;
										foreach (var eventPanel in m_session.GetTypeUniqueEventPanels()) {
												foreach (var s in eventPanel.GetDummyReelStrings()) {
														yield return new PvPEventPanelInfoStringViewModel(s);
														dummyCount++;
												}
										}
										// A single filler string triggers a second pass over every
										// panel in the session, not only the type-unique ones.
										if (dummyCount == 1) {
												// only one EventPanel, so just add one
												foreach (var eventPanel in m_session.eventPanels) {
														foreach (var s in eventPanel.GetDummyReelStrings()) {
																yield return new PvPEventPanelInfoStringViewModel(s);
														}
												}
										}
								}
						}
				}

				public int eventIndex
				{
						get;
						private set;
				}
		}
}
