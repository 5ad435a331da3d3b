/*
 * Runs queued UI events one at a time: panels shown after a delay, or actions shown for a fixed
 * time. In each Update it starts the first queued event its filter permits, but only when none is
 * running and PanelManager shows no panel. Input and UI stay locked until that event finishes.
 * Events the filter does not permit stay in the queue. isReadyForShow reports true when no
 * permitted event is waiting and none is running.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using President.Grid;

namespace President
{
	// パネルは１つずつ順番に表示しないとＵＩがバグるので、
	// 同時に複数のパネルを表示したい時にこのクラスを使用すると良い
	public class GUIEventQueue : SingletonBehaviour<GUIEventQueue>, IFilterable
	{
		public Filter filter = new Filter();
		List<Event> m_queue = new List<Event>();
		Event m_executing = null;
		
		Filter IFilterable.filter { get { return filter; } }
		/// <summary>
		/// Events the filter does not permit are ignored here, so the queue can still hold events
		/// while this returns true.
		/// </summary>
		public bool isReadyForShow { get {
				if(!m_queue.Where(x => this.IsPermission(x.permmison)).Any()
				   && m_executing == null)
					return true;
				else
					return false;
			} }

		public void Enqueue(Func<Panel> show, Action callback, FilterLevel permissionLevel, float delay)
		{
			m_queue.Add(new PanelEvent(show, callback, permissionLevel, delay));
		}
		
		public void Enqueue(Action show, Action callback, float duration, FilterLevel permissionLevel)
		{
			m_queue.Add(new TimeEvent(show, callback, duration, permissionLevel));
		}
		
		static Logger logger = new Logger("president.gui_event_queue");
		
		void Update()
		{
			// Clears a finished event so that the next one can start in the same Update.
			if(m_executing != null && m_executing.finished){
				m_executing = null;
			}
			
			if(m_queue.Any() && m_executing == null && !Views.PanelManager.Instance.IsShowing) {	
				// Picks the first permitted event in the order they were added.
				m_executing = m_queue.Where(x => this.IsPermission(x.permmison)).FirstOrDefault();
				if(m_executing != null){
					
					GridInput.Instance.Lock ();
					GameUI.Instance.Lock();
					m_executing.Execute();
					m_queue.Remove(m_executing);
				}
			}
		}
		
		abstract class Event
		{
			public Action callback{ get; protected set; }
			
			public bool finished{ get; private set; }
			public FilterLevel permmison{ get; protected set; }
			
			/// <summary>
			/// Unlocks input and UI before the callback runs, balancing the locks taken in Update.
			/// </summary>
			protected void Finish()
			{
				finished = true;
				GridInput.Instance.Unlock ();
				GameUI.Instance.Unlock();
				callback ();
			}
			
			public abstract void Execute();
		}
		
		class PanelEvent : Event
		{
			public Func<Panel> show{ get; private set; }
			public float delay{ get; private set; }		
			
			public PanelEvent(Func<Panel> show, Action callback, FilterLevel permissionLevel, float delay)
			{
				this.show = show;
				this.callback = callback;
				this.permmison = permissionLevel;
				this.delay = delay;
			}
			
			Panel m_panel;
			
			/// <summary>
			/// Unsubscribes so that Finish runs only once for this panel.
			/// </summary>
			void OnPanelHided()
			{
				m_panel.PanelHided -= OnPanelHided;
				Finish();
			}
			
			public override void Execute()
			{
				// The panel is created only after the delay. The event finishes when the panel
				// raises PanelHided.
				SingletonBehaviour<GUIEventQueue>.Instance.InvokeAfterSeconds(delay, () => {
					m_panel = show ();
					m_panel.PanelHided += OnPanelHided;
				});
			}
		}
		
		class TimeEvent : Event
		{
			public Action show{ get; private set; }
			public float duration{ get; private set; }		
			
			public TimeEvent(Action show, Action callback, float duration, FilterLevel permissionLevel)
			{
				this.show = show;
				this.callback = callback;
				this.duration = duration;
				this.permmison = permissionLevel;
			}
			

			
			public override void Execute()
			{
				show();
				// Finish runs after duration seconds, whatever the shown action did.
				SingletonBehaviour<GUIEventQueue>.Instance.InvokeAfterSeconds(duration, () => Finish());
			}
		}
	}
}
