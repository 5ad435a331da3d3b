/*
 * Plays the on-screen sequence for event panel (roulette) events from the session. A
 * START_EVENT_PANEL event starts a spin with a countdown, during which the local user may press
 * stop. An EFFECT_EVENT_PANEL event runs a timed coroutine that moves the camera, swaps affected
 * buildings for temporary copies, shows effects and raises OnEvent stages. isPlaying marks a
 * running sequence, and events arriving during one may be queued and replayed by QueueWait.
 * isLocking records whether this controller holds the GameUI lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.ViewModels;
using Session = President.Models.Session;
using Event = President.Models.Session.Event;

namespace President.Grid
{
	public class EventPanelEffectController : SingletonBehaviour<EventPanelEffectController>
	{
		/// <summary>
		/// SpinRoulette raises these in declaration order, each PRE followed later by its POST.
		/// </summary>
		public enum EventType{
			PRE_FOCUS_USER,
			POST_FOCUS_USER,
			PRE_FOCUS_BUILDING,
			POST_FOCUS_BUILDING,
			PRE_EMIT_EFFECT,
			POST_EMIT_EFFECT
		}
		public event Action<EventType> OnEvent;
	    protected GridFacade facade { get { return GridFacade.Instance; } }
		protected GridCamera gridCamera { get { return GridCamera.Instance; } }
	    private float m_timeRemaining = 0;
        /// <summary>
        /// While a countdown enumerator exists, the getter recomputes the remainder from endTime
        /// and clamps it at zero, e.g. endTime 3.4 s ahead yields 3.4. Otherwise it returns the
        /// last stored value. The setter also moves endTime to now plus the value.
        /// </summary>
        public float timeRemaining
        {
            get
            {
                if(m_countDownRoutine == null)
                {
                    return m_timeRemaining;
                }
                else
                {
                    m_timeRemaining = (float)(endTime - TimeProvider.time).TotalSeconds;
                    if(m_timeRemaining < 0)
                    {
                        m_timeRemaining = 0;
                    }
                    return m_timeRemaining;
                }
            }
            set 
            {
                m_timeRemaining = value;
                endTime = TimeProvider.time.AddSeconds(value);
            }
        }
		private DateTime endTime;
		public bool isPlaying { get; private set; }
		public UserModel spinnedUser { get; private set; }
		private bool isLocking;

		private Queue<Event> eventQueue = new Queue<Event>();
		private President.ViewModels.ViewModel m_viewModel;
		private readonly Logger logger = new Logger("effect.eventpanel");
		/// <summary>
		/// Advanced by CountDownRoutine; Effect sets it to null, which ends the countdown without
		/// reaching its Close.
		/// </summary>
		private System.Collections.IEnumerator m_countDownRoutine;

		// Session
		public void Initialize(Session session)
		{
			session.OnEvent += HandleEvent;
			eventQueue.Clear();
			isPlaying = false;
		}

		public void Dispose()
		{
			Close();
			UnlockGameUI();
			eventQueue.Clear();
			isPlaying = false;
		}

		// Events
		private void HandleEvent(Event evt)
		{
            // Only a playing sequence can defer an event. A new START is always queued. An EFFECT
            // is queued only when the current event is an EFFECT or another EFFECT is already
            // waiting, which keeps effects in order. An EFFECT arriving during a spin is processed
            // at once, and that ends the spin's countdown.
            if (isPlaying && m_processingEvent != null)
            {
                bool enqueue = false;
                if(evt.type == Session.EventType.START_EVENT_PANEL)
                {
                    enqueue = true;
                }
                else if(evt.type == Session.EventType.EFFECT_EVENT_PANEL)
                {
                    if(m_processingEvent.type == Session.EventType.EFFECT_EVENT_PANEL || (eventQueue.Count > 0 && eventQueue.Any(x=>x.type == Session.EventType.EFFECT_EVENT_PANEL)))
                    {
                        enqueue = true;
                    }
                }
				
                if(enqueue)
                {
                    eventQueue.Enqueue(evt);
                    // A single QueueWait drains the queue; the flag stops a second one from
                    // starting.
                    if (!m_queueWaiting)
                    {
                        StartCoroutine(QueueWait());
                    }
				    return;
                }
			}

			ProcessEvent(evt);
		}

		Event m_processingEvent = null;
        bool m_queueWaiting = false;
		void ProcessEvent(Event evt)
		{
			m_processingEvent = evt;
			if (evt.type == Session.EventType.START_EVENT_PANEL) {
                Spin (evt.param as UserModel);
			} else if (evt.type == Session.EventType.EFFECT_EVENT_PANEL) {
                var effectEventParam = (evt.param as EventPanelEventParam);
				Effect (effectEventParam);
			}
		}

        IEnumerator QueueWait()
        {
			m_queueWaiting = true;
			while(eventQueue.Count > 0)
			{
				while (isPlaying == true)
				{
					yield return null;

                    // An effect waiting behind a spin does not wait for the spin to finish; it
                    // breaks out as soon as it is at the head of the queue.
                    if (m_processingEvent != null && m_processingEvent.type == Session.EventType.START_EVENT_PANEL && eventQueue.Count>0 && eventQueue.Peek().type == Session.EventType.EFFECT_EVENT_PANEL)
					{
						break;
					}
				}

                // If the session no longer has a valid event panel, every pending event is dropped
                // rather than replayed.
                if(Session.current.HasValidEventPanel())
                {
				    ProcessEvent(eventQueue.Dequeue());
                }
                else
                {
                    eventQueue.Clear();
                }
			}
			m_queueWaiting = false;
        }

        private bool m_canStop = false;
		
		// Handling
        void Spin(UserModel user)
        {
			isPlaying = true;
            spinnedUser = user;

            // Only the spinning user's client locks the UI, enters event panel mode and may press
            // stop. Other clients count one second longer, e.g. a setting of 10 gives 11, before
            // their countdown closes.
            if (Session.current.user.IsSameUser(spinnedUser))
            {
                GameUI.Instance.Lock();
                facade.StartEventPanelEffect();
				isLocking = true;
                m_canStop = true;
                timeRemaining = ConstantsDef.Instance.eventPanelCancelSeconds;
            }
            else
            {
                timeRemaining = ConstantsDef.Instance.eventPanelCancelSeconds + 1;
            }

            SoundManager.Instance.PlaySE(ROULETTE_SPIN_SE, -1f);

            PvPEventPanelInfoViewModel viewModel = new PvPEventPanelInfoViewModel(facade.session, this);
            viewModel.OnPressStop += HandleStop;
            GameUI.Instance.pvpEventInfoHeader.SetEventPanelViewModel(viewModel);
            m_viewModel = viewModel;

            // start countdown
            m_countDownRoutine = CancelCountDown();
            StartCoroutine(CountDownRoutine());
        }

        void HandleStop()
        {
            // m_canStop makes stopping one-shot; if the session returns no action, the spin closes
            // immediately.
            if (m_canStop)
            {
                m_canStop = false;
                var action = Session.current.ChooseEventPanel();
                if (action != null)
                {
                    Session.current.user.Execute(action);
                }
                else
                {
                    Close();
                }
            }
        }

        System.Collections.IEnumerator CancelCountDown()
		{
			while(timeRemaining > 0)
			{
				yield return null;

                // Below five seconds left, the view model is marked dirty once and then dropped so
                // it is not marked again.
                if (m_viewModel != null && timeRemaining < 5)
                {
                    m_viewModel.SetDirty();
                    m_viewModel = null;
                }
			}

            Close();
		}


        IEnumerator CountDownRoutine()
        {
            while (m_countDownRoutine != null && m_countDownRoutine.MoveNext())
            {
                yield return null;
            }
        }

        void Close()
        {
            isPlaying = false;
            m_canStop = false;

            UnlockGameUI();

            GameUI.Instance.pvpEventInfoHeader.SetEventPanelViewModel(new PvPEventPanelInfoViewModel());
        }

        void UnlockGameUI()
        {
            // unlock
            if (isLocking)
            {
                GameUI.Instance.Unlock();
                facade.StartNormal();
                isLocking = false;
            }
        }
		
        static readonly string ROULETTE_SPIN_SE = "013_e_roulette_end";
        static readonly string ROULETTE_STOP_SE = "110_e_slot_stop";

		

        void Effect(EventPanelEventParam param)
        {
            isPlaying = true;

            // Ends the spin countdown so its Close cannot run in the middle of the effect.
            m_countDownRoutine = null;

            List<STuple<Building, Building>> temporaryBuildings = null;

            // Bomb panels swap every affected building, and owner changes swap the target
            // building, for a temporary copy from the virtual building pool while the original
            // view is hidden. Each original/copy pair is kept so ReleaseEffectBuildings can undo
            // the swap; the original may be missing.
            if (param.eventPanel is BuildingBombEventPanel || param.eventPanel is BuildingBombSingleEventPanel)
            {
                temporaryBuildings = new List<STuple<Building, Building>>();
                foreach (var buildingModel in param.effectBuildings)
                {
                    var model = buildingModel;

                    var building = facade.allBuildings.Where(x => x.buildingModel == model).FirstOrDefault();
                    if (building)
                    {
                        building.Hide();
                    }

                    var tmp = new TemporaryBuildingModel(model.user, model.buildingParam, model.completed);
                    var temporaryBuilding = facade.virtualBuildings.Acquire(tmp, model.pos, model.rotation, BuildingConfig.Effect);
                    temporaryBuildings.Add(new STuple<Building, Building>(building, temporaryBuilding));
                }
            }
            else if (param is ChangeOwnerEventPanelEventParam)
            {
                temporaryBuildings = new List<STuple<Building, Building>>();

                var model = param.building;
                var building = facade.allBuildings.Where(x => x.buildingModel == model).FirstOrDefault();
                if (building)
                {
                    building.Hide();
                }

                var tmp = new TemporaryBuildingModel(param.user, model.buildingParam, model.completed);
                var temporaryBuilding = facade.virtualBuildings.Acquire(tmp, model.pos, model.rotation, BuildingConfig.Effect);
                temporaryBuildings.Add(new STuple<Building, Building>(building, temporaryBuilding));
            }
            else if (param is CoinEventPanelEventParam)
            {
                if (((CoinEventPanelEventParam)param).user.IsSameUser(Session.current.user))
                {
                    var coinEventPanelEventParam = (CoinEventPanelEventParam)param;
                    // The local user's coin offset is lowered by coinDiff here and raised by the
                    // same amount in SpinRoulette once the main building effect has played.
                    GameUI.Instance.viewModel.coinOffset -= coinEventPanelEventParam.coinDiff;
                }
            }

            StartCoroutine(SpinRoulette(param, temporaryBuildings));
        }

        IEnumerator SpinRoulette(EventPanelEventParam param, List<STuple<Building, Building>> temporaryBuildings)
        {
            var building = param.building;
            var effect = (Effects)param.eventPanel.designType;
            var effectBuildings = param.effectBuildings;
            bool isSelfEvent = param.user.IsSameUser(Session.current.user);
            // True when any affected building belongs to the local user, or for an owner change
            // when toUser is the local user; it adds a close-up for events started by others.
            bool affectSelfBuilding = param.effectBuildings != null && param.effectBuildings.Where(x=>x.user.IsSameUser(Session.current.user)).Any();

            var changeOwner = param as ChangeOwnerEventPanelEventParam;
            if(changeOwner != null)
            {
                affectSelfBuilding |= changeOwner.toUser.IsSameUser(Session.current.user);
            }

            // Set info
            GameUI.Instance.pvpEventInfoHeader.SetEventPanelViewModel(new PvPEventPanelInfoViewModel(facade.session, this, param));

            // lock
            GameUI.Instance.LockInput();
            // Events started by others arrive without the spin's lock, so it is taken here if
            // needed and released later by UnlockGameUI.
            if (!this.isLocking)
            {
                GameUI.Instance.Lock();
                this.isLocking = true;
            }

            facade.StartNormal();

            facade.StartEventPanelEffect();

            // roulette start
            yield return null;
            SoundManager.Instance.PlaySE(ROULETTE_SPIN_SE, -1f);
            // From here the timeline runs 0.8 s of spin, user focus, 1.2 s, building focus, 1.2 s,
            // then an optional 0.5 s close-up, and always 0.3 s before the panel sound.
            yield return new WaitForSeconds(0.8f);

            OnEvent.SafeInvoke(EventType.PRE_FOCUS_USER);

            // roulette stop
            SoundManager.Instance.PlaySE(ROULETTE_STOP_SE, -1f);

            // focus on field
            if (isSelfEvent)
            {
                ShowUserField(null, 0.2f);
            }

            yield return new WaitForSeconds(1.2f);

            OnEvent.SafeInvoke(EventType.POST_FOCUS_USER);
            OnEvent.SafeInvoke(EventType.PRE_FOCUS_BUILDING);
            // roulette stop
            SoundManager.Instance.PlaySE(ROULETTE_STOP_SE, -1f);

            // focus on building
            if (isSelfEvent)
            {
                ZoomUpTo(building, 1.2f);
            }

            yield return new WaitForSeconds(1.2f);

            OnEvent.SafeInvoke(EventType.POST_FOCUS_BUILDING);
            OnEvent.SafeInvoke(EventType.PRE_EMIT_EFFECT);
            SoundManager.Instance.PlaySE(ROULETTE_STOP_SE, -1f);
            SoundManager.Instance.StopSE(ROULETTE_SPIN_SE);
            // Events by others that touch the local user's buildings get a faster 0.4 s zoom and
            // an extra half second.
            if (!isSelfEvent && affectSelfBuilding)
            {
                ZoomUpTo(building, 0.4f);

                yield return new WaitForSeconds(0.5f);
            }

            // effect
            yield return new WaitForSeconds(0.3f);

            this.PlaySE(param.eventPanel);

			//効果を受ける建物へのエフェクト。大容量なので、高速化の為同時に発生させる
			if (effectBuildings != null)
			{
				foreach(var b in effectBuildings) 
				{
					StartCoroutine (PlayEventEffect (b, effect));
				}
			}

			// The main effect and every affected building's effect start together; waiting for the
			// main building's 0.5 s effect gates releasing the temporary buildings.
			var mainEffect = StartCoroutine (PlayEventMainEffect (param, building, effect));

			yield return StartCoroutine (PlayEventEffect (building, effect));

            if (temporaryBuildings != null)
            {
                ReleaseEffectBuildings(temporaryBuildings);
            }

            if (param is CoinEventPanelEventParam)
            {
                if (((CoinEventPanelEventParam)param).user.IsSameUser(Session.current.user))
                {
                    var coinEventPanelEventParam = (CoinEventPanelEventParam)param;
                    GameUI.Instance.viewModel.coinOffset += coinEventPanelEventParam.coinDiff;
                }
            }

            // PlayEventMainEffect does all its work before its only yield break, so this wait
            // costs at most a frame.
            yield return mainEffect;

            // unlock
            facade.StartNormal();
            GameUI.Instance.UnlockInput();
			UnlockGameUI();

            // isPlaying stays true for 1.24 s after unlocking, so queued events wait until
            // POST_EMIT_EFFECT has been raised.
            yield return new WaitForSeconds(1.24f);
            
            OnEvent.SafeInvoke(EventType.POST_EMIT_EFFECT);

            isPlaying = false;
        }

        private void ReleaseEffectBuildings(List<STuple<Building, Building>> effectBuildings)
        {
            foreach (var temporaryBuilding in effectBuildings)
            {
                // delete temporary
                facade.virtualBuildings.Release(temporaryBuilding.second);
                // restore original
                if (temporaryBuilding.first) temporaryBuilding.first.Show();
            }
            
            effectBuildings.Clear();
        }
		
	    void ShowUserField(UserModel user, float duration)
	    {
	        if (user != null)
	        {
	            // Aims at a random spot near the user's first owned building; integer Random.Range
	            // excludes its upper bound, so offsets run from -3 to 2 cells.
	            var randomBuilding = user.buildings.GetHead().First(x=>x.user.id == user.id);
                var focusPos = randomBuilding.pos + new Vector2(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(-3, 3));

	            gridCamera.ZoomTo(420f, duration, Tweening.Methods.easeOutQuad);
	            gridCamera.MoveToGrid(focusPos, duration, Tweening.Methods.easeOutQuad);
	        }
	    }
		
	    void ZoomUpTo(BuildingModel building, float duration)
	    {
	        if (building != null)
	        {
	            // Zooms closer than ShowUserField (230 against 420); a null building leaves the
	            // camera unchanged.
	            gridCamera.ZoomTo(230f, duration, Tweening.Methods.easeOutQuad);
	            gridCamera.MoveToGrid(building.pos, duration, Tweening.Methods.easeOutQuad);
	        }
	    }

		IEnumerator PlayEventMainEffect(EventPanelEventParam param, BuildingModel mainBuilding, Effects effect)
		{
			if (effect == Effects.BuildingExplosion)
			{
				// Only explosions draw anything here: the building's area grown by expandSize (1
				// unless the panel is a BuildingBombEventPanel) is outlined in red under the grid,
				// tinted toward white, with a half-second camera shake.
				var expandSize = 1;
				var p = param.eventPanel as BuildingBombEventPanel;
                if (p != null)
                {
                    expandSize = p.expandSize;
                }

				var range = mainBuilding.GetArea().GetExpandedArea(expandSize);

				var fre = ((GameObject)Instantiate(Resources.Load("Common/FieldRangeEffect"))).GetComponent<FieldRangeEffect>();
				fre.transform.parent = GridFacade.Instance.transform;
				fre.transform.localPosition = Vector3.zero;
				fre.transform.localRotation = Quaternion.identity;
				fre.transform.localScale = Vector3.one;
				fre.Setup(range, Color.red, FieldRangeEffect.Type.BAD);
				
				fre.ColorTo(1f, Color.white);

				GridCamera.Instance.Shake(0.5f);
			}

            yield break;
		}

	    IEnumerator PlayEventEffect(BuildingModel building, Effects effect)
	    {
			if (building != null)
			{
	            // The effect is placed 2 units along -z from the building's cell; the 0.5 s wait
	            // runs even when the building is null.
	            var pos = GridFacade.GridToWorld(building.pos) + Vector3.back * 2f;
	            EffectController.Instance.Show(effect, pos, 0, delegate { });
			}
			yield return new WaitForSeconds(0.5f);
	    }

        void PlaySE(EventPanel eventPanel)
        {
            if (!string.IsNullOrEmpty(eventPanel.seName))
            {
                SoundManager.Instance.PlaySE(eventPanel.seName, -1f);
            }
        }
	}
}
