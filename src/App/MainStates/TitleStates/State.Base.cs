/*
 * Base class for title sub-states. Each instance owns its own Panels collection, which Leave hides
 * before the base Leave runs, and the network and panel-lock helpers pass straight through to the
 * manager.
 */
using UnityEngine;
using System;
using President.Networking;

namespace President.App.MainStates.TitleStates {
	public class Base : State<TitleState>, IHasPanels{
		Panels m_panels = new Panels();
		public Panels panels{
			get{
				return m_panels;
			}
		}

		protected GameUI gameUI{
			get{
				return GameUI.Instance;
			}
		}

		public Base() : base(){}

		public override void Leave ()
		{
			panels.Hide();
			base.Leave ();
		}
		
		public YieldInstruction WithNetwork(YieldInstruction action, Action callback=null)
		{
			return manager.WithNetwork(action, callback);

		}

		public YieldInstruction WithPanelLock(PanelBase panel, YieldInstruction action, Action callback=null)
		{
			return manager.WithPanelLock(panel, action, callback);
		}
	}
}
