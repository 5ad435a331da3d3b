/*
 * Plays a sound, shows the attack-owner login panel for the current user's company, and moves to
 * the attack result state once the panel's animation ends.
 */
using President.Grid;
using President.Models;
using President.ViewModels;
using President.Views;

namespace President.App.MainStates
{
	public class AtackOwnerLoginState : PlayingState
	{
		#region overrides

		protected override void EnterImpl()
		{
			Singleton<SoundManager>.I.PlaySE("180_e_at_owner_back");
			var viewModel = new AttackOwnerLoginViewModel(Session.current.user.company);
			var panel = panels.Show<PanelAttackOwnerLogin>("AttackOwnerLoginPanel", viewModel);
			// Forward runs after the animation and hides this panel before the result state is
			// entered.
			panel.OnAnimationEnd += Forward;
			m_basePanel = panel;
		}

		void Forward()
		{
			m_basePanel.Hide();
			Enter<AttackResultState>();
		}

		protected override void LeaveImpl() {}

		#endregion
	}
}
