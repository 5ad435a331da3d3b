/*
 * Shows an info panel for the user and building stored by Setup, and enters InGameState when the
 * panel is hidden or back is pressed. Setup must run before entry, because EnterImpl builds the
 * view model from that pair.
 */
using UnityEngine;
using President.ViewModels;
using President.Grid;
using President.Models;
using President.Models.Defs;

namespace President.App.MainStates
{
	public class InfoWindowState : PlayingState
	{
		UserModel m_user;
		Building m_building;

		/// <summary>
		/// Create this instance.
		/// </summary>
		public InfoWindowState()
		{
		}

		public void Setup(UserModel user, Building build)
		{
			m_user = user;
			m_building = build;
		}

		/// <inheritdoc/>
		protected override void EnterImpl ()
		{
			var vm = new InfoWindowViewModel( m_user, m_building );

			m_basePanel = panels.Show<BasicPanel>("InfoWindowPanel", vm);
			
			m_basePanel.PanelHided += OnBack;
		}

		/// <inheritdoc/>
		protected override void LeaveImpl ()
		{
			// The handler is removed before base.LeaveImpl so that a later hide of this panel no
			// longer calls OnBack once the state is left.
			m_basePanel.PanelHided -= OnBack;
			base.LeaveImpl();
		}
		
		public override void OnBack ()
		{

			if (ViewPanelsHide()) { return; }

			Enter<InGameState>();
		}
		
	}
}
