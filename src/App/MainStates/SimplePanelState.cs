/*
 * Shows one panel by prefab name and returns to InGameState once that panel is hidden.
 */
using UnityEngine;
using President.Models;
using President.Models.Defs;
using President.Networking;
using President.Grid;
using President.ViewModels;

namespace President.App.MainStates
{
	public class SimplePanelState : Base
	{
		private Panel m_panel;

		public SimplePanelState() { }

		public void Setup<T>(string prefabName, ViewModel vm = null) where T : Panel
		{
			m_panel = panels.Show<Panel>(prefabName, vm);
			// PanelHided is the only exit this state sets up, whatever hides the panel.
			m_panel.PanelHided += OnClose;
		}

		private void OnClose()
		{
			Enter<InGameState>();
		}	
	}

}
